using System.Collections.Generic;

namespace XmlConfig
{
	/// <summary>
	/// The sections that XmlConfigSection.GetSectionsList finds, in document order.
	/// </summary>
	public class XmlConfigSectionsList : List<XmlConfigSection>
	{
	}
}
