/*
 * Merges menu structures that share a root parent into one tree. Each structure is flattened into
 * (parent uid, entry) pairs, and pairs whose entry uid is already listed are dropped, so earlier
 * structures win. The pairs are then regrouped by parent uid to rebuild the tree from the root
 * down. The rebuilt tree reuses the original entry objects, so their Children lists change in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// ReSharper disable InconsistentNaming

namespace SBO.UI.XmlMenu.Controller
{
    public class B1MenuStructureController
    {
        /// <summary>
        /// Returns null when the parents differ, which callers treat as no merge. Example: main
        /// R{A{A1}} and branch R{A{A2},B} flatten to (R,A),(A,A1),(A,A2),(R,B) and rebuild as
        /// R{A{A1,A2},B}.
        /// </summary>
        public B1MenuStructure Merge(B1MenuStructure main, B1MenuStructure branch)
        {
            if (main == null || branch == null)
                throw new ArgumentException("Unexpected error");

            if (branch.Parent != main.Parent)
                return null;

            var results = new List<B1MenuXmlFlattenEdition>();
            FlattenAndAddToMergeList(main, results);
            FlattenAndAddToMergeList(branch, results);
            return BuildTree(results, main.Parent);
        }

        /// <summary>
        /// Skips any pair whose entry uid is already in the list under any parent, so a uid seen
        /// under two parents keeps only its first position.
        /// </summary>
        private void FlattenAndAddToMergeList(B1MenuStructure menu, List<B1MenuXmlFlattenEdition> flatten)
        {
            var tmp = FlattenTree(menu);

            foreach (var menusClass in tmp)
                if (flatten.All(x => x.Child.UniqueUid != menusClass.Child.UniqueUid))
                    flatten.Add(menusClass);
        }

        /// <summary>
        /// Top-level entries get the structure's Parent as their parent uid. Deeper entries get
        /// their parent entry's uid, depth-first.
        /// </summary>
        private List<B1MenuXmlFlattenEdition> FlattenTree(B1MenuStructure menu)
        {
            var result = new List<B1MenuXmlFlattenEdition>();
            foreach (var child in menu.Children)
            {
                result.Add(new B1MenuXmlFlattenEdition(menu.Parent, child));
                FlatternSubMenus(child.UniqueUid, child.Children, result);
            }
            return result;
        }

        private void FlatternSubMenus(string parentUid, List<B1MenuEntry> children, List<B1MenuXmlFlattenEdition> list)
        {
            foreach (var target in children)
            {
                list.Add(new B1MenuXmlFlattenEdition(parentUid, target));
                FlatternSubMenus(target.UniqueUid, target.Children, list);
            }
        }

        /// <summary>
        /// Starts from the pairs grouped under the root uid and returns an empty structure if there
        /// are none.
        /// </summary>
        private B1MenuStructure BuildTree(List<B1MenuXmlFlattenEdition> list, string root)
        {
            var result = new B1MenuStructure(root);

            var grouplist = list.GroupBy(i => i.Parent).ToList();

            var grouprootlist = grouplist.FirstOrDefault(g => g.Key == root);
            if (grouprootlist != null)
            {
                foreach (var menu in grouprootlist.ToList())
                {
                    var parent = menu.Child;
                    // Collapses duplicate uids among a top-level entry's existing children,
                    // keeping the first. Deeper levels rely only on the uid check in BuildSubTree.
                    parent.Children = parent.Children.GroupBy(x => x.UniqueUid)
                        .Select(g => g.First())
                        .ToList();

                    if (result.Children.All(x => x.UniqueUid != menu.Child.UniqueUid))
                        result.Children.Add(parent);

                    BuildSubTree(parent, grouplist);
                }
            }

            return result;
        }

        /// <summary>
        /// Attaches each pair whose parent uid is this entry's uid, then recurses into it. A child
        /// already present with the same uid is kept, and the new one is skipped.
        /// </summary>
        private void BuildSubTree(B1MenuEntry parent, IList<IGrouping<string, B1MenuXmlFlattenEdition>> grouplist)
        {
            // ReSharper disable once PossibleMultipleEnumeration
            var subgrouplist = grouplist.FirstOrDefault(g => g.Key == parent.UniqueUid);
            if (subgrouplist != null)
            {
                foreach (var menu in subgrouplist.ToList())
                {
                    var child = menu.Child;
                    
                    if (parent.Children.All(x => x.UniqueUid != menu.Child.UniqueUid))
                        parent.Children.Add(child);

                    // An entry listed as its own child would recurse without end, so this throws
                    // instead.
                    if (parent.UniqueUid != child.UniqueUid)
                        BuildSubTree(child, grouplist);
                    else
                        throw new ArgumentException("Unable to Build Menustructure. circular refence, parent have added itself as child");
                }
            }
        }

        /// <summary>
        /// Yields one merged tree per distinct Parent, in order of first appearance. The first
        /// structure with a parent absorbs every later one, and later structures with a different
        /// parent give null and are ignored.
        /// </summary>
        public List<B1MenuStructure> MergeAndCollectStuctures(List<B1MenuStructure> menuStructures)
        {
            var result = new List<B1MenuStructure>();

            for (var i = 0; i < menuStructures.Count; i++)
            {
                var flatten = new List<B1MenuXmlFlattenEdition>();

                var mainStructure = menuStructures[i];

                if (result.All(x => x.Parent != mainStructure.Parent))
                {
                    FlattenAndAddToMergeList(mainStructure, flatten);

                    for (var j = i + 1; j < menuStructures.Count; j++)
                    {
                        var branchMenuStructure = menuStructures[j];
                        var mergeResult = Merge(mainStructure, branchMenuStructure);
                        if (mergeResult != null)
                            mainStructure = mergeResult;
                    }

                    result.Add(mainStructure);
                }
            }

            return result;
        }

        /// <summary>
        /// Pairs an entry with its parent's uid so the flat list can be regrouped by parent.
        /// </summary>
        private class B1MenuXmlFlattenEdition
        {
            public string Parent { get; }
            public B1MenuEntry Child { get; }

            public B1MenuXmlFlattenEdition(string parent, B1MenuEntry child)
            {
                Parent = parent;
                Child = child;
            }
        }
    }
}
