/*
 * Tree node that shows a category with a selection flag; the child list starts empty rather than
 * null.
 */
using System.Collections.Generic;

namespace Belneno.Shared.LegacyModels.Models.Basics
{
	public class CategoryViewModel
	{
		public CategoryViewModel()
		{
			ChildCategories = new List<CategoryViewModel>();
		}

		public string Name { get; set; }
		public bool IsSelected { get; set; }
		public List<CategoryViewModel> ChildCategories { get; set; }

	}
}
