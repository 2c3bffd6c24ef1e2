namespace Zendedex.ihawu.Business.Authentication
{
	/// <summary>
	/// The name carried by the authentication ticket: "organizationId|domainId|userName".
	/// A plain user name stands for a local user of the first organisation.
	/// </summary>
	public class AuthenticationTokenParser
	{
		public string Create(string userName, int organizationId, int domainId)
		{
			return organizationId + "|" + domainId + "|" + userName;
		}

		public void Parse(string token, out string userName, out int organizationId, out int domainId)
		{
			string[] parts = token.Split(new char[] { '|' }, 3);
			int parsedOrganizationId, parsedDomainId;
			if (parts.Length == 3 && int.TryParse(parts[0], out parsedOrganizationId) && int.TryParse(parts[1], out parsedDomainId))
			{
				organizationId = parsedOrganizationId;
				domainId = parsedDomainId;
				userName = parts[2];
			}
			else
			{
				organizationId = Organization.FirstOrganizationId;
				domainId = Nulls.Numeric;
				userName = token;
			}
		}
	}
}
