/*
 * Fixed choice lists shared by characters and factions: the circle they belong to and a faction's
 * trend.
 */
namespace USCharacterSupport
{
	public enum Circles
	{
		Mortalis,
		Night,
		Power,
		Wild
	}

	public enum FactionStatuses
	{
		Rising,
		Stagnant,
		Decaying
	}
}
