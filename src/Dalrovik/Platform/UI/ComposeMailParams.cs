/*
 * Plain data holder for composing an email: recipient lists, subject, body, one optional
 * attachment and whether the body is HTML.
 */
using System.Collections.Generic;
using AOT;
using Dalrovik.Platform.Core;
using Dalrovik.Platform.Extensions;
using Newtonsoft;
using Newtonsoft.Json;
using UnityEngine;

namespace Dalrovik.Platform.UI
{
	public class ComposeMailParams
	{
		/// <summary>
		/// The lists start empty, so callers can add entries without a null check.
		/// </summary>
		public List<string> m_recipients = new List<string>();
		public List<string> m_ccRecipients = new List<string>();
		public List<string> m_bccRecipients = new List<string>();
		public string m_subject;
		public string m_body;
		public List<byte> m_attachmentData = new List<byte>();
		public string m_attachmentMime;
		public string m_attachmentFileName;
		public bool m_isBodyHtml;
	}
}
