/*
 * Defines one shared integer constant, 1, for a user preference.
 */
using System;

namespace Zendedex.ihawu.Business.UserManagement
{
	public class UserPreferences
	{
		public static readonly int MaskFieldsMarkedAsPasswords = 1;
	}
}
