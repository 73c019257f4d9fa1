/*
 * Data for a faction with its stats, free-text notes and minions, plus the Minion and Move
 * records; every faction also exposes one shared list of generic moves that is kept out of
 * serialized data.
 */
using System.Text.Json.Serialization;

namespace USCharacterSupport
{
	public class Faction
	{
		public Guid ID { get; set; }
		public string Name { get; set; } = "";
		public string Kind { get; set; } = "";
		public Circles Circle { get; set; }
		public FactionStatuses Status { get; set; }
		/// <summary>
		/// Each stat has a Temp counterpart and an explanation text; nothing here combines them.
		/// </summary>
		public int Strength { get; set; }
		public int StrengthTemp { get; set; }
		public string StrengthExplanation { get; set; } = "";
		public int Size { get; set; }
		public int SizeTemp { get; set; }
		public string SizeExplanation { get; set; } = "";
		public string CurrentlyWorkingOn { get; set; } = "";
		public string Description { get; set; } = "";
		public string Assets { get; set; } = "";
		public string MasterSeeds { get; set; } = "";
		public List<Minion> Minions { get; set; } = new List<Minion>();

		/// <summary>
		/// JsonIgnore keeps this list out of saved JSON, so the moves always come from code rather
		/// than stored files.
		/// </summary>
		[JsonIgnore]
		public List<Move> GenericFactionMovements { get { return GenericMoves; } }

		/// <summary>
		/// Static, so every faction returns the same list instance; adding to or editing it through
		/// one faction changes it for all of them.
		/// </summary>
		private static readonly List<Move> GenericMoves = new List<Move>
		{
			new Move { Name = "Expandirse", Body = "La facción gana terreno, miembros o recursos a costa de otra del mismo círculo." },
			new Move { Name = "Atacar", Body = "La facción golpea a un rival: compara Fuerza, y quien pierda marca una casilla de Fuerza." },
			new Move { Name = "Negociar", Body = "La facción busca un trato con otra; ambas ganan algo y una de ellas queda en deuda." },
			new Move { Name = "Consolidarse", Body = "La facción se repliega y cuida lo suyo: borra una casilla marcada de Fuerza o de Tamaño." }
		};
	}

	public class Minion
	{
		public string Name { get; set; } = "";
		public string Tick { get; set; } = "";
		public string CurrentGoal { get; set; } = "";
	}

	public class Move
	{
		public string Name { get; set; } = "";
		public string Body { get; set; } = "";
	}
}
