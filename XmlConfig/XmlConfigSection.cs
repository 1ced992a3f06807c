/*
 * Wraps one XmlElement as a configuration section, so callers can add and look up nested section
 * elements and text-holding param elements, each identified by a name attribute. Every new node is
 * created through the element's owner document and appended to this element, so edits stay in that
 * in-memory document until XmlConfigFile.Save writes it. Lookups use GetElementsByTagName, which
 * walks all descendants in document order, so a match may come from a deeper nested section and
 * the first match wins. Each found or created element is returned in a fresh XmlConfigSection that
 * shares the same ConfigFile.
 */
using System;
using System.Xml;
using System.Collections;


namespace XmlConfig
{
	/// <summary>
	/// A named section of an XML configuration file.
	/// </summary>
	public class XmlConfigSection : IDisposable
	{
		public XmlConfigFile ConfigFile;
		/// <summary>
		/// Must be non-null, because every member dereferences it without a check.
		/// </summary>
		private XmlElement SectionElement;

		public XmlConfigSection( XmlConfigFile xmlConfigFile, XmlElement element)
		{
			SectionElement = element;
			ConfigFile = xmlConfigFile;
		}

		// Create a nested section
		public XmlConfigSection CreateSection(string sectionName)
		{
			// Built through the owner document because AppendChild rejects nodes that belong to a
			// different document.
			XmlElement NewSection = SectionElement.OwnerDocument.CreateElement("section");
			XmlAttribute attribute = SectionElement.OwnerDocument.CreateAttribute("name");
			attribute.Value = sectionName;
			NewSection.Attributes.SetNamedItem( attribute);
			SectionElement.AppendChild( NewSection);

			return new XmlConfigSection( ConfigFile, NewSection);
		}

		// Find a nested section
		public XmlConfigSection FindSection(string sectionName)
		{
			IEnumerator enumerator;
			XmlElement currentSectionElement;
			XmlElement foundSectionElement;
			XmlConfigSection foundXmlConfigSection;

			// look for section
			foundSectionElement = null;
			// Every section element reached here must carry a name attribute, because the match
			// test casts GetNamedItem's result and reads Value directly.
			enumerator = SectionElement.GetElementsByTagName("section").GetEnumerator();
			if ( enumerator.MoveNext() )
			{
				while(true)
				{
					currentSectionElement = ((XmlElement)enumerator.Current);
				
					// See if this section matches
					if( ((XmlAttribute)currentSectionElement.Attributes.GetNamedItem("name")).Value.Equals( sectionName))
					{
						foundSectionElement = currentSectionElement;
						break;
					}

					// Look at next, when no more, return nothing
					if ( !enumerator.MoveNext() )
					{
						return null;
					}
				}

				foundXmlConfigSection = new XmlConfigSection( ConfigFile, foundSectionElement);
				return foundXmlConfigSection;
			}
			else 
			{
				// couldn't find section
				return null;
			}
		}

		public XmlConfigSectionsList GetSectionsList()
		{
			IEnumerator enumerator;

			XmlConfigSectionsList section_list = new XmlConfigSectionsList();
			// Collects all descendant sections, grandchildren included, in document order, and
			// returns an empty list when there are none.
			enumerator = this.SectionElement.GetElementsByTagName("section").GetEnumerator();
			if ( enumerator.MoveNext() )
			{
				do
				{
					XmlElement section_xml = ((XmlElement)enumerator.Current);
					XmlConfigSection section = new XmlConfigSection( ConfigFile, section_xml);
					section_list.Add( section);
				} while( enumerator.MoveNext());
			}

			return section_list;
		}

		// name
		public string Name
		{
			get 
			{
				return this.SectionElement.GetAttribute("name");
			}
			set 
			{
				this.SectionElement.SetAttribute("name", value);
			}
		}

		#region params
		/// <summary>
		/// Reuses the first param with this name or, if there is none, appends one to this section
		/// and looks it up again, then replaces its inner text.
		/// </summary>
		public void SetParam( string Name, string Text)
		{
			XmlElement Element = this.FindParam( Name);
			if( Element == null)
			{
				CreateParam( Name);
				Element = this.FindParam( Name);
			}
			Element.InnerText = Text;
		}

		// Text of a param, null when there is none of that name
		public string GetParam( string Name)
		{
			XmlElement Element = this.FindParam( Name);
			if( Element == null)
			{
				return null;
			}
			return Element.InnerText;
		}

		public void CreateParam( string ParamName)
		{
			XmlAttribute attribute;

			XmlElement element = SectionElement.OwnerDocument.CreateElement("param");
			attribute = SectionElement.OwnerDocument.CreateAttribute("name");
			attribute.Value = ParamName;
			element.Attributes.SetNamedItem( attribute);
			SectionElement.AppendChild( element);
		}

		private XmlElement FindParam( string ParamName)
		{
			IEnumerator enumerator;
			XmlElement current;
			XmlElement found = null;

			// Searches descendants, so a param inside a nested section can be returned before one
			// of the same name directly under this section.
			enumerator = this.SectionElement.GetElementsByTagName("param").GetEnumerator();
			if ( enumerator.MoveNext() )
			{
				while(true)
				{
					current = ((XmlElement)enumerator.Current);
				
					// See if this param matches
					if( ((XmlAttribute)current.Attributes.GetNamedItem("name")).Value.Equals( ParamName))
					{
						found = current;
						break;
					}

					// Look at next, when no more, return nothing
					if ( !enumerator.MoveNext() )
					{
						break;
					}
				}
			}

			return found;
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Nothing to release, since the wrapper only references XML nodes.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
