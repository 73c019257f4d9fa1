using System.Text.Json.Serialization;

namespace USCharacterSupport
{
	public class Debt
	{
		internal iUSDB DB;

		public Debt() { }

		public Debt(iUSDB db)
		{
			DB = db;
		}

		public Guid ID { get; set; }
		public int Amount { get; set; }
		public Guid PayingID { get; set; }
		public Guid ReceivingID { get; set; }
		public string Reason { get; set; } = "";

		[JsonIgnore]
		public Character Paying { get { return FindCharacter(PayingID); } }

		[JsonIgnore]
		public Character Receiving { get { return FindCharacter(ReceivingID); } }

		//an unset side shows as "?" so it can be clicked to choose the real character
		private Character FindCharacter(Guid id)
		{
			return DB?.AllCharacters.Find(x => x.ID == id) ?? new Character { Name = "?" };
		}
	}
}
