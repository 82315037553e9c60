using System.Collections.Generic;

namespace FableMod.ContentManagement
{
	public enum LinkDestination
	{
		Texture,
	}

	/// <summary>
	/// Wraps a piece of loaded content.
	/// </summary>
	public class ContentObject
	{
		private object m_Object;

		public ContentObject(object obj)
		{
			m_Object = obj;
		}

		public object Object
		{
			get { return m_Object; }
		}
	}

	/// <summary>
	/// Finds the content that the caller has registered, by link and id.
	/// </summary>
	public class ContentManager
	{
		private static ContentManager m_Instance = new ContentManager();

		private Dictionary<(LinkDestination, uint), ContentObject> m_Entries =
			new Dictionary<(LinkDestination, uint), ContentObject>();

		public static ContentManager Instance
		{
			get { return m_Instance; }
		}

		public void AddEntry(LinkDestination link, uint id, ContentObject entry)
		{
			m_Entries[(link, id)] = entry;
		}

		/// <summary>
		/// Returns null when nothing is registered under the link and id.
		/// </summary>
		public ContentObject FindEntry(LinkDestination link, uint id)
		{
			ContentObject entry = null;
			m_Entries.TryGetValue((link, id), out entry);
			return entry;
		}
	}
}
