namespace Oblefen.Tasks
{
    /// <summary>
    /// Internal callback type for a method taking no arguments and returning nothing.
    /// </summary>
    internal delegate void delegateMethod();
}
