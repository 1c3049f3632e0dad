/*
 * Encodes each client request as a packet with its own method code and sends it through the
 * ServerSocket singleton. Login and hangar requests check Game.instance.state first and return
 * without sending when the game is in another state. Battle requests send unconditionally. The
 * field order in each method defines the payload layout the server reads.
 */
using UnityEngine;
using System.Collections.Generic;
using Parse;

public class ServerAPI
{
    public static void login(byte social, long id, string key)
    {
        Application.ExternalCall("console.log", "ServerAPI login");
        if (Game.instance.state != State.LOGIN) {
            Application.ExternalCall("console.log", "Game.instance.state != State.LOGIN");
            return;
        }
    
        // Payload: social byte, user id, key with a 1-byte length prefix, Data.version, then a
        // constant 1.
        PacketWriter pw = new PacketWriter(1);
        pw.writeByte(social);
        pw.writeLong(id);
        pw.writeString(key);
		pw.writeInt(Data.version);
        pw.writeByte(1);

        ServerSocket.instance.SendMessage(pw.close());
    }

    public static void upgradeTank(long cId, long tankId, byte type)
    {
        // Hangar requests are dropped without notice outside State.HANGAR.
        if (Game.instance.state != State.HANGAR) {
            return;
        }
        PacketWriter pw = new PacketWriter(2);
        pw.writeLong(cId);
        pw.writeLong(tankId);
        pw.writeByte(type);
        ServerSocket.instance.SendMessage(pw.close());
    }

    public static void buyRes(byte campaign, int gold)
    {
        if (Game.instance.state != State.HANGAR) {
            return;
        }
        PacketWriter pw = new PacketWriter(3);
        pw.writeByte(campaign);
        pw.writeInt(gold);
        ServerSocket.instance.SendMessage(pw.close());
    }

    public static void buySkill(int skillId, byte campaign)
    {
        if (Game.instance.state != State.HANGAR) {
            return;
        }
        PacketWriter pw = new PacketWriter(4);
        pw.writeInt(skillId);
        pw.writeByte(campaign);
        ServerSocket.instance.SendMessage(pw.close());
    }

    public static void getFriends(List<Friend> friends, int social)
    {
        Debug.Log("getFriends");
        PacketWriter pw = new PacketWriter(5);
        pw.writeByte((byte)social);
        pw.writeInt(friends.Count);
        foreach (Friend friend in friends)
        {
            pw.writeLong(friend.socialId);
        }
        // Sent with ignore set, so it bypasses the 0.5-second throttle in SendMessage.
        ServerSocket.instance.SendMessage(pw.close(), true);
    }

    public static void tankMove(long id, Vector2 pos)
    {
        Debug.Log("MOVE");
        PacketWriter pw = new PacketWriter(30);
        pw.writeLong(id);
        // Coordinates travel as single bytes; the float is truncated toward zero, e.g. 3.7 is sent
        // as 3.
        pw.writeByte((byte)pos.x);
        pw.writeByte((byte)pos.y);
        ServerSocket.instance.SendMessage(pw.close());
    }

    public static void tankAttack(long id, long tId)
    {
        Debug.Log("ATTACK");
        PacketWriter pw = new PacketWriter(31);
        pw.writeLong(id);
        pw.writeLong(tId);
        ServerSocket.instance.SendMessage(pw.close());
    }

    public static void useSkill(int id, long tId)
    {
        PacketWriter pw = new PacketWriter(32);
        pw.writeInt(id);
        pw.writeLong(tId);
        ServerSocket.instance.SendMessage(pw.close());
    }

    public static void usePremiumTank(Vector2 pos)
    {
        PacketWriter pw = new PacketWriter(34);
        pw.writeByte((byte)pos.x);
        pw.writeByte((byte)pos.y);
        ServerSocket.instance.SendMessage(pw.close());
    }

    public static void skipTurn(long id)
    {
        PacketWriter pw = new PacketWriter(33);
        pw.writeLong(id);
        ServerSocket.instance.SendMessage(pw.close());
    }

    // -- MES: 254 -- //
    public static void mess254(int code)
    {
        PacketWriter pw = new PacketWriter(254);
        // Convert.ToByte throws OverflowException for codes outside 0 to 255 instead of wrapping.
        pw.writeByte(System.Convert.ToByte(code));
        ServerSocket.instance.SendMessage(pw.close());
    }

    // -- MES: 255 -- //
    public static void mess255(int code, long id)
    {
        PacketWriter pw = new PacketWriter(255);
        pw.writeByte(System.Convert.ToByte(code));
        pw.writeLong(id);
        ServerSocket.instance.SendMessage(pw.close());
    }
}
