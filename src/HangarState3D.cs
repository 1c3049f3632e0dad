/// <summary>
/// The hangar's 3D view: the home hangar or the tank plant.
/// </summary>
public enum HangarState3D {HOME, TANK_PLANT}
