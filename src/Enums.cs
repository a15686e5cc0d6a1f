/// <summary>
/// Shared enums; Upgrade's numeric order places part markers on the weapon screen.
/// </summary>
public static class Enums
{
	public enum Action { Spawn, Walk, Run, Wait }

	public enum GameOverType { Escaped, Timing }

	public enum Upgrade { Muzzle, Ammo, Grip, Scope, Body, Clip }

	public enum CoinType { Coin, Diamond }
}
