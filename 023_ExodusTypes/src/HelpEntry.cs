using System;

namespace Exodus.Types
	{
	public class HelpEntry
		{
		/// <summary>
		/// Help topic/Table of Context entry name
		/// </summary>
		public readonly string topic;
		/// <summary>
		/// Textual help content
		/// </summary>
		public readonly string contentTxt;
		/// <summary>
		/// URL to html help content
		/// </summary>
		public readonly string contentURL;
		/// <summary>
		/// Help for Source side, Target side or both (null)
		/// </summary>
		public readonly Side? side;

		/// <summary>
		/// Help entry constructor
		/// </summary>
		/// <param name="topic">Help topic/Table of Context entry name</param>
		/// <param name="text">Textual help content</param>
		/// <param name="url">URL to html help content</param>
		/// <param name="side">Help for Source side, Target side or both (null)</param>
		public HelpEntry(string topic, string text, string url, Side? side)
			{
			this.topic = topic;
			contentTxt = text;
			contentURL = url;
			this.side = side;
			}

		/// <summary>
		/// Wrapper for the plain text entry
		/// </summary>
		public string FormattedtTextConten
			{
			get
				{
				return contentTxt.Replace("\r", "").Replace("\n", "\r\n");
				}
			}

		public override string ToString()
			{
			return topic;
			}


		}
	}
