/// <summary>
/// Two PvP unit roles that differ only in their flags: CharacterGuest is the attacker and
/// CharacterHost the defender, and both count as player units, not enemies. Everything else comes
/// from CharacterPvP.
/// </summary>
public class CharacterGuest : CharacterPvP
{
    public override bool isAttacker { get { return true; } }
    public override bool isDefender { get { return false; } }

    public override bool isEnemy { get { return false; } }
    public override bool isPlayer { get { return true; } }
}

public class CharacterHost : CharacterPvP
{
    public override bool isAttacker { get { return false; } }
    public override bool isDefender { get { return true; } }

    public override bool isEnemy { get { return false; } }
    public override bool isPlayer { get { return true; } }
}
