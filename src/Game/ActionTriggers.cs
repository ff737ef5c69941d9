namespace Game
{
    /// <summary>
    /// Members are numbered implicitly from zero; inserting one shifts every later value.
    /// </summary>
    public enum ActionTriggers
    {
        OnActivate,         // activate is called on first contact
        OnDeactivate,       // deactivate is called when a time span passes with no contact for continuous actions. 
        OnWillDeactivate,   // will deactivate is called when object is about to un-ignite, or deactivate.
        OnDeactivateFinal,  // deactivate is called when no more continuous objects are burning.
        OnDeactivateStatemachine,  // deactivate is called after a timespan passes.
    }
}
