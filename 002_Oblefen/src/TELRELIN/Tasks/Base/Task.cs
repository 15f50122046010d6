using UnityEngine;

namespace TELRELIN.Tasks.Base
{
    public delegate void Indelegate();
    /// <summary>
    /// Members take implicit values 0 to 16 in order, so reordering changes each task's number.
    /// </summary>
    public enum TaskType
    {
        Broadcast,
        BackgroundTask,
        CharacterTask,
        NetworkTask,
        FieldTask,
        BattleTask,
        PlayerTask,
        FadeTask,
        SyntheticTask,
        DummyFieldTask,
        EffectTask,
        DummyTitleTask,
        ATBBattleTask,
        TitleTask,
        MainTask,
        C2BTask,
        ExampleTask,
    }
}
