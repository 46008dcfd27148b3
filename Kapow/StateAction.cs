namespace Kapow
{
    /// <summary>
    /// What a state's Enter, During or Exit asks the Stage to do next.
    /// Stay runs the same phase again on the next tick. Continue goes on to the next phase
    /// (Enter, During, Exit, then the next state) at once. Pause from Enter starts During on the
    /// next tick; Pause from During leaves the state without its Exit and hands control to the
    /// next state; Pause from Exit goes back to this state's During on the next tick.
    /// </summary>
    public enum StateAction
    {
        Continue,
        Stay,
        Pause
    }
}
