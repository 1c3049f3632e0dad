/// <summary>
/// What the hangar's main button does: open the left menu, or go back (HOME and BACK differ only in
/// their icon).
/// </summary>
public enum MainButtonState {MENU, HOME, BACK}
