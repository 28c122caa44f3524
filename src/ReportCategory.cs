using System;
using System.Collections;

namespace ReportServerInterop
{
	/// <summary>
	/// Report category access
	/// </summary>
	public class ReportCategory
	{
		private String key;
		private String name;
		private ArrayList templates;

		/// <summary>
		/// Technical key for this category
		/// </summary>
		public String Key
		{
			set
			{
				key = value;
			}
			get
			{
				return key;
			}
		}
		/// <summary>
		/// Name for this category
		/// </summary>
		public String Name
		{
			set
			{
				name = value;
			}
			get
			{
				return name;
			}
		}
		/// <summary>
		/// All reports templates in this category
		/// </summary>
		public ArrayList Templates
		{
			set
			{
				templates = value;
			}
			get
			{
				return templates;
			}
		}
		/// <summary>
		/// Add a template to a category
		/// </summary>
		/// <param name="template">Template to add to this category</param>
		public void AddTemplate(ReportTemplate template)
		{
			// The list is created lazily, so Templates stays null until the first add or an
			// explicit set.
			if (templates == null)
			{
				templates = new ArrayList();
			}
			templates.Add(template);
		}
		/// <summary>
		/// Return a template from this category, null if no match
		/// </summary>
		/// <param name="templateName">Template</param>
		/// <returns>Report template found, else return null if no such template in this category</returns>
		public ReportTemplate TemplateFor(String templateName)
		{
			// Returns null when no template has been added or set. Otherwise returns the first
			// template whose Name matches exactly.
			if (templates == null)
			{
				return null;
			}
			foreach (ReportTemplate template in templates)
			{
				if (template.Name.Equals(templateName))
				{
					return template;
				}
			}
			return null;
		}
	}
}
