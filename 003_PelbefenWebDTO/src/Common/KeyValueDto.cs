/*
 * Key and value strings, set through the two-argument constructor or left null by the
 * parameterless one.
 */
namespace Pelbefen.Web.DTO.Common
{
	public class KeyValueDto
	{
		public KeyValueDto()
		{
		}

		public KeyValueDto(string key, string value)
		{
			Key = key;
			Value = value;
		}

		public string Key { get; set; }

		public string Value { get; set; }
	}
}
