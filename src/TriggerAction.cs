/// <summary>
/// What GenericTrigger does to its target when it fires.
/// </summary>
public enum TriggerAction {
    ENABLE,
    DISABLE
}
