/*
 * Loads a manifest whose /appupload/files sections each pair files (source and role) and an
 * optional price with a set of match rules. The constructor parses every section once, in document
 * order, and that order later decides precedence. A section applies when it has no match rules or
 * when any one of its rules passes. MatchPhone then merges files and price across all applying
 * sections, with the earliest section winning.
 */
using System;
using System.Collections.Generic;
using Exodus.Types;
using System.Xml;
using System.Text.RegularExpressions;
using Zalvetor.Exodus.Utilities;

namespace Exodus.Core.Configuration
{
	public class AppUploadManifest
	{
		readonly List<FilesSection> filesSections = new List<FilesSection>();
		public List<FilesSection> FilesSections
		{
			get { return filesSections; }
		}

		public AppUploadManifest(string filePath)
		{
			XmlDocument document = new XmlDocument();
			document.Load(filePath);
			// Only files elements directly under the appupload root are read. Their order here
			// decides which section wins in MatchPhone.
			foreach (XmlElement filesElement in document.SelectNodes("/appupload/files"))
			{
				FilesSection section = new FilesSection(filesElement);
				filesSections.Add(section);
			}
		}

		public bool HasFamily(IPhoneFamily phoneFamily)
		{
			foreach (FilesSection section in this.FilesSections)
			{
				// Starts true so a section with no match rules applies to every family. The loop
				// stops at the first passing rule, so one passing rule is enough.
				bool match = true;

				foreach (MatchElement matchElement in section.Matches)
				{
					// Only the family constraint is checked here. Model and spg are ignored, so a
					// rule limited only by model counts as a pass.
					if (matchElement.Family != null && !matchElement.FamilyWildcard.IsMatch(phoneFamily.Name))
					{
						match = false;
					}
					else
					{
						match = true;
						break;
					}
				}

				if (match)
				{
					foreach (FileElement file in section.Files)
					{
						// Any role other than exactly "picture" (case-sensitive) counts.
						if (file.Role != "picture")
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		public AppUploadMatchResults MatchPhone(IPhoneModel phoneModel)
		{
			AppUploadMatchResults results = new AppUploadMatchResults();
			results.price = null;
			results.filesByRole = new Dictionary<string, string>();
			foreach (FilesSection section in this.FilesSections)
			{
				bool match = true;

				foreach (MatchElement matchElement in section.Matches)
				{
					// A rule passes only when every constraint it sets holds. Family and model are
					// case-insensitive wildcards, and spg uses an ordinal case-insensitive
					// comparison. For example, a rule with both family and model set fails if
					// either pattern misses.
					if (matchElement.Family != null && !matchElement.FamilyWildcard.IsMatch(phoneModel.Family.Name))
					{
						match = false;
					}
					else if (matchElement.Model != null && !matchElement.ModelWildcard.IsMatch(phoneModel.RawName))
					{
						match = false;
					}
					else if (matchElement.SmartPhoneGroup != null && String.Compare(matchElement.SmartPhoneGroup, phoneModel.SmartPhoneGroup, StringComparison.OrdinalIgnoreCase) != 0)
					{
						match = false;
					}
					else
					{
						match = true;
						break;
					}
				}

				if (match)
				{
					foreach (FileElement file in section.Files)
					{
						// The first matching section to supply a role keeps it. Later sections
						// only fill roles not yet seen.
						if (!results.filesByRole.ContainsKey(file.Role))
						{
							results.filesByRole[file.Role] = file.Source;
						}
					}
					// The price comes from the first matching section that has one. A matching
					// section without a price does not block later ones.
					if (results.price == null)
					{
						results.price = section.Price;
					}
				}
			}
			return results;
		}

		public class FilesSection
		{
			private readonly string price = null;

			public string Price
			{
				get { return price; }
			}

			readonly List<FileElement> files = new List<FileElement>();
			public List<FileElement> Files
			{
				get { return files; }
			}

			readonly List<MatchElement> matches = new List<MatchElement>();
			public List<MatchElement> Matches
			{
				get { return matches; }
			}

			public FilesSection(XmlElement filesElement)
			{

				foreach (XmlElement fileElement in filesElement.SelectNodes("file"))
				{
					FileElement file = new FileElement(fileElement);
					files.Add(file);
				}
				foreach (XmlElement matchElement in filesElement.SelectNodes("match"))
				{
					MatchElement match = new MatchElement(matchElement);
					matches.Add(match);
				}
				// Price stays null when there is no price child. Only the first price child is
				// read.
				XmlNode priceElement = filesElement.SelectSingleNode("price");
				if (priceElement != null)
				{
					this.price = priceElement.InnerText;
				}
			}
		}

		public class FileElement
		{
			public string Source { get; private set; }
			public string Role { get; private set; }

			public FileElement(XmlElement fileElement)
			{
				this.Source = fileElement.GetAttribute("src");
				this.Role = fileElement.GetAttribute("role");
			}
		}

		public class MatchElement
		{
			public string Family { get; private set; }
			/// <summary>
			/// A new case-insensitive Wildcard is built on each access. Null means there is no
			/// family constraint.
			/// </summary>
			public Wildcard FamilyWildcard
			{
				get
				{
					if (this.Family == null)
					{
						return null;
					}
					else
					{
						return new Wildcard(Family, RegexOptions.IgnoreCase);
					}
				}
			}
			public string Model { get; private set; }
			public Wildcard ModelWildcard
			{
				get
				{
					if (this.Model == null)
					{
						return null;
					}
					else
					{
						return new Wildcard(Model, RegexOptions.IgnoreCase);
					}
				}
			}
			public string SmartPhoneGroup { get; private set; }
			public string MinVersion { get; private set; }

			public MatchElement(XmlElement matchElement)
			{
				foreach (XmlAttribute attribute in matchElement.Attributes)
				{
					string value = attribute.Value;
					// An empty attribute becomes null and so imposes no constraint.
					if (value.Length == 0) value = null;
					switch (attribute.LocalName)
					{
						// Both vendor and family set Family, so if both appear, the later
						// attribute wins. Unrecognised attributes are ignored.
						case "vendor": Family = value; break;
						case "family": Family = value; break;
						case "model": Model = value; break;
						case "spg": SmartPhoneGroup = value; break;
						case "minVersion": MinVersion = value; break;
					}
				}
			}
		}

	}
}
