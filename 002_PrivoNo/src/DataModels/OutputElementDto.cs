/*
 * Wraps an element ID that is always stored as a string.
 */
namespace PrivoNo.DataModels
{
	public class OutputElementDto
	{
		public string ID { get; set; }

		public OutputElementDto(int Id)
		{
			// For example, 42 is stored as "42".
			this.ID = Id.ToString();
		}

		public OutputElementDto(string Id)
		{
			this.ID = Id;
		}

		public OutputElementDto()
		{
		}
	}
}
