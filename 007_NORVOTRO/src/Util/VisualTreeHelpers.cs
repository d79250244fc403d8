using System;
using System.Windows;
using System.Windows.Media;

namespace NORVOTRO.Util
{
	public class VisualTreeHelpers
	{
		/// <summary>
		/// Finds an ancestor Control of the specified type
		/// </summary>
		public static T FindAncestor<T>(DependencyObject current)
			where T: DependencyObject
    {
        // This overload skips current and starts at its parent. current must not be null, because
        // GetParent is called before any check.
        current = VisualTreeHelper.GetParent(current);

			while (current != null)
			{
				if (current is T)
					return (T)current;

				current = VisualTreeHelper.GetParent(current);
			};

			return null;
		}

		/// <summary>
		/// Finds a Parent of a given item on the visual tree.
		/// </summary>
		/// <typeparam name="T">The type of the queried item.</typeparam>
		/// <param name="current">A direct parent of the queried item.</param>
		/// <param name="lookupItem">The item being searched for.</param>
		/// <returns>The first parent item that matches the submitted type parameter.</returns>
		public static T FindAncestor<T>(DependencyObject current, T lookupItem)
			where T: DependencyObject
		{
			// Unlike the overload above, current itself is checked. Returns lookupItem only if it
			// lies on the path upward from current, otherwise null.
			while (current != null)
			{
				if (current is T && Equals(current, lookupItem))
					return (T)current;

				current = VisualTreeHelper.GetParent(current);
			};

			return null;
		}

		/// <summary>
		/// Finds an ancestor of the given item with the specified type and parent name.
		/// </summary>
		/// <typeparam name="T">The type of the ancestor object being looked for.</typeparam>
		/// <param name="current">The immediate parent of the object being looked for.</param>
		/// <param name="parentName">The name of the ancestor being looked for.</param>
		/// <returns></returns>
		public static T FindAncestor<T>(DependencyObject current, string parentName)
			where T: DependencyObject
		{
			while (current != null)
			{
				// With an empty parentName the first element of type T is returned, current
				// included. Otherwise both the type and the Name must match.
				if (!string.IsNullOrEmpty(parentName))
				{
					var frameworkElement = current as FrameworkElement;

					if ((current is T) && frameworkElement != null && frameworkElement.Name == parentName)
					{
						return (T) current;
					}
				}
				else if (current is T)
				{
					return (T)current;
				}

				current = VisualTreeHelper.GetParent(current);
			};

			return null;
		}

		/// <summary>
		/// Finds a Child of a given item in the visual tree through a DependencyObject
		/// parent and the childs names.  If the child's name is not supplied, the first
		/// child of that type will be returned.
		/// </summary>
		/// <typeparam name="T">A Framework Element expected to be the child</typeparam>
		/// <param name="parent">A parent Dependency Object</param>
		/// <param name="childName">An x:Name or Name of the child that is being looked for</param>
		public static T FindChild<T>(DependencyObject parent, string childName)
			where T: DependencyObject
		{
			// confirm parent is valid.
			if (parent == null) return null;

			// The search is depth-first in child index order, and the first match ends the whole
			// search.
			T foundChild = null;

			int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < childrenCount; i++)
			{
				// Only the visual tree is walked, so elements whose templates are not yet applied
				// have no children to find.
				DependencyObject child = VisualTreeHelper.GetChild(parent, i);
				// If the child is not of the request child type child
				if (child as T == null)
				{
					// recursively drill down the tree
					foundChild = FindChild<T>(child, childName);

					// If the child is found, break so we do not overwrite the found child.
					if (foundChild != null) break;
				}
				else if (!string.IsNullOrEmpty(childName))
				{
					// A T with a different name is itself searched, so a named T can sit inside
					// another T.
					var frameworkElement = child as FrameworkElement;
					// If the child's name is set for search
					if (frameworkElement != null && frameworkElement.Name == childName)
					{
						// if the child's name is of the request name
						foundChild = (T)child;
						break;
					}
					else
					{
						// recursively drill down the tree
						foundChild = FindChild<T>(child, childName);

						// If the child is found, break so we do not overwrite the found child.
						if (foundChild != null) break;
					}
				}
				else
				{
					// child element found.
					foundChild = (T)child;
					break;
				}
			}

			return foundChild;
		}

		/// <summary>
		/// Finds a Child of a given item in the visual tree through a DependencyObject parent.
		/// </summary>
		/// <typeparam name="T">A Framework Element expected to be the child</typeparam>
		/// <param name="parent">A parent DependencyObject</param>
		public static T FindChild<T>(DependencyObject parent)
			where T: DependencyObject
		{
			// confirm parent is valid.
			if (parent == null) return null;

			// Returns the first T in pre-order. A child is checked before its own subtree, and
			// earlier children's subtrees come before later children.
			T foundChild = null;

			int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < childrenCount; i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(parent, i);
				// If the child is not of the request child type child
				if (child as T == null)
				{
					// recursively drill down the tree
					foundChild = FindChild<T>(child);

					// If the child is found, break so we do not overwrite the found child.
					if (foundChild != null) break;
				}
				else
				{
					// child element found.
					foundChild = (T)child;
					break;
				}
			}

			return foundChild;
		}
	}
}
