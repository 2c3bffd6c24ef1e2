namespace Zendedex.ihawu.Business.SecretTypeDesigner
{
	public class SecretField
	{
		public string DisplayName { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public bool MustEncrypt { get; set; }
		public bool IsUrl { get; set; }
		public bool IsPassword { get; set; }
		public bool IsNotes { get; set; }
		public bool IsIndexable { get; set; }
		public int GeneratePasswordLength { get; set; }
	}
}
