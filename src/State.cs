/// <summary>
/// Where the client is: signing in, in the hangar or in a battle.
/// </summary>
public enum State {LOGIN, HANGAR, BATTLE}
