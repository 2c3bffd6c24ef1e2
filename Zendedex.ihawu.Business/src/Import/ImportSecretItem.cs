namespace Zendedex.ihawu.Business.Import
{
	/// <summary>The value of one template field; FieldName is the field's Name.</summary>
	public class ImportSecretItem
	{
		public string FieldName { get; set; }
		public string Value { get; set; }
	}
}
