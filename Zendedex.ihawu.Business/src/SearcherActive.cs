using System;

namespace Zendedex.ihawu.Business
{
	public enum SearcherActive
	{
		NotUsed,
	}
}
