/*
 * Enums for tween playback; the signed values of DisableCondition and Direction line up, with zero
 * meaning neither direction.
 */
using Newtonsoft.Json;

namespace AnimationOrTween
{
    public enum EnableCondition
    {
        DoNothing,
        EnableThenPlay
    }
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}
