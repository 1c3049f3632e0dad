/// <summary>
/// Social network a player signs in with; the value is the byte sent to the server.
/// </summary>
public enum Social {FB = 1, VK = 2}
