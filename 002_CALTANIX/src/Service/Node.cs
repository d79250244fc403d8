/*
 * Models one check-box node of a tree view over a CCDA document and keeps the document's Remove
 * flags in step with the check states. Setting IsChecked raises PropertyChanged and then starts
 * the sync in RaisePropertyChanged. The clinical-document root sets every part's Remove flag at
 * once. The node whose Id equals CheckBoxId.checkBoxId pushes its state down to its descendants,
 * updates its ancestors through CheckedTreeChild and asks TreeViewSvc to regenerate the XML.
 * CheckedTreeChild matches node Ids against the node ids stored on the document's parts, sets
 * their Remove flags and derives each parent's tri-state value from its children, while
 * GetCurrentSection and IsSection find the section name handed to the document before
 * regeneration.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using CALTANIX.Service.CCDAObjects;

namespace CALTANIX.Service
{
    /// <summary>
    /// Implements INotifyPropertyChanged so a bound view sees Text, IsExpanded and IsChecked
    /// changes; the IsChecked notification also drives the tree and document update.
    /// </summary>
    public class Node : INotifyPropertyChanged
    {
        /// <summary>
        /// Each node creates its own TreeViewSvc; only the node whose Id matches
        /// CheckBoxId.checkBoxId calls it, to regenerate the XML.
        /// </summary>
        private readonly TreeViewSvc _tvService = new TreeViewSvc();

        private ObservableCollection<Node> _children = new ObservableCollection<Node>();
        private string _text;
        private bool _isExpanded;
        /// <summary>
        /// Parents are held as a collection rather than a single reference; an empty collection
        /// marks a top node, and Children plus Parent let the check logic walk both down and up the
        /// tree.
        /// </summary>
        private ObservableCollection<Node> _parent = new ObservableCollection<Node>();
        /// <summary>
        /// Nodes start checked, which CheckedTreeChild maps to Remove = false; null stands for an
        /// indeterminate box.
        /// </summary>
        private bool? _isChecked = true;

        public Node()
        {
            // A fresh GUID per node is what the section, element and sub-element node ids are
            // compared against, and what CheckBoxId.checkBoxId must equal for this node to run the
            // propagation.
            Id = Guid.NewGuid().ToString();
            // Empty means not yet found; CheckedTreeChild computes it on first use and keeps it
            // for later changes on this node.
            CurrentSection = "";
        }

        private string CurrentSection { get; set; }

        /// <summary>
        /// Document model whose Remove flags this node edits; it must be set before IsChecked
        /// changes on the matching node, because the Sections loops and the CurrentSection
        /// assignment dereference it.
        /// </summary>
        public CcdaDocument CCDADocument { get; set; }

        public ObservableCollection<Node> Children
        {
            get { return _children; }
            set { _children = value; }
        }

        public ObservableCollection<Node> Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public bool? IsChecked
        {
            get { return _isChecked; }
            // There is no equality check, so assigning the same value again still raises the event
            // and reruns the whole propagation and regeneration.
            set
            {
                _isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                RaisePropertyChanged("Text");
            }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                RaisePropertyChanged("IsExpanded");
            }
        }

        public string Id { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            // Listeners are notified before any tree or document update, so bound views see the
            // new value first.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

            if (propertyName == "IsChecked")
            {
                // Also reached when CheckedTreeChild sets the root's state: a definite true or
                // false rewrites every part's Remove flag, while null leaves the flags as they
                // were marked.
                if (Text == Keys.CcdaXmlNodes.ClinicalDocument)
                {
                    if (IsChecked != null)
                    {
                        UpdateAllChildrent(CCDADocument, IsChecked.Value);
                    }
                }
                // Three exclusive branches by position: top node with children, middle node, and
                // leaf. A node with neither parents nor children matches none. A top node only
                // pushes its state down; its children do not match CheckBoxId.checkBoxId, so their
                // setters just notify, and CurrentSection is passed on without being recomputed.
                if (Id == CheckBoxId.checkBoxId && Parent.Count == 0 && Children.Count != 0)
                {
                    CheckedTreeParent(Children, IsChecked);
                    // The document's CurrentSection is set before the regeneration call, which
                    // receives only the document.
                    CCDADocument.CurrentSection = CurrentSection;
                    _tvService.RegenerateCcdaXmlBasedOnTreeViewSelections(CCDADocument);
                }
                if (Id == CheckBoxId.checkBoxId && Parent.Count > 0 && Children.Count > 0)
                {
                    // Children are set first because, when the parents are re-marked, this node's
                    // children are read to set element-level Remove flags, so they must already
                    // hold the new state.
                    CheckedTreeChildMiddle(Parent, Children, IsChecked);
                    CCDADocument.CurrentSection = CurrentSection;
                    _tvService.RegenerateCcdaXmlBasedOnTreeViewSelections(CCDADocument);
                }
                if (Id == CheckBoxId.checkBoxId && Parent.Count > 0 && Children.Count == 0)
                {
                    // A leaf has nothing below it, so only its parents are re-marked and
                    // recounted, starting countCheck at 0.
                    CheckedTreeChild(Parent, 0);
                    CCDADocument.CurrentSection = CurrentSection;
                    _tvService.RegenerateCcdaXmlBasedOnTreeViewSelections(CCDADocument);
                }
            }
        }

        private void CheckedTreeChildMiddle(IEnumerable<Node> itemsParent, IEnumerable<Node> itemsChild, bool? isChecked)
        {
            CheckedTreeParent(itemsChild, isChecked);
            CheckedTreeChild(itemsParent, 0);
        }

        /// <summary>
        /// Recursively assigns isChecked to every descendant, depth first; each assignment goes
        /// through the IsChecked setter and so raises its own notification.
        /// </summary>
        private void CheckedTreeParent(IEnumerable<Node> items, bool? isChecked)
        {
            foreach (Node node in items)
            {
                node.IsChecked = isChecked;
                if (node.Children.Count != 0)
                {
                    CheckedTreeParent(node.Children, isChecked);
                }
            }
        }

        /// <summary>
        /// Marks the parts of the ccda structure to keep or remove based on the checked nodes and updates the parents' check state
        /// </summary>
        /// <param name="items"></param>
        /// <param name="countCheck"></param>
        private void CheckedTreeChild(IEnumerable<Node> items, int countCheck)
        {
            // Reuses the array when items already is one; the items are enumerated twice, by
            // GetCurrentSection and by the loop below.
            var currentItems = items as Node[] ?? items.ToArray();

            // CurrentSection is searched for only while empty, so the first result found on this
            // node is kept.
            if (string.IsNullOrEmpty(CurrentSection))
            {
                GetCurrentSection(currentItems);
            }

            var isIndeterminate = false;
            var countUnchecked = 0;

            // Each item is a parent; its children's states become Remove flags on the matching
            // parts and then the parent's own check state.
            foreach (var item in currentItems)
            {
                foreach (Node nodeSection in item.Children)
                {
                    // For each child, every section is scanned at four depths: the child itself
                    // against section, element, sub-element and inner sub-element ids, and its
                    // descendants one, two and three levels down against element, sub-element and
                    // inner sub-element ids.
                    foreach (Section section in CCDADocument.Sections)
                    {
                        if (section.SectionNodeId == nodeSection.Id)
                        {
                            // Only false marks a part for removal; true and null both keep it, so
                            // a partly checked node keeps its part. This break leaves the Sections
                            // loop, so later sections are not scanned for this child.
                            if (nodeSection.IsChecked == false && nodeSection.IsChecked != null)
                            {
                                section.Remove = true;
                                break;
                            }
                            if (nodeSection.IsChecked == true || nodeSection.IsChecked == null)
                            {
                                section.Remove = false;
                            }
                        }
                        
                        foreach (var sectionElement in section.SectionElements)
                        {
                            if (sectionElement.SectionElementNodeId == nodeSection.Id)
                            {
                                if (nodeSection.IsChecked == false && nodeSection.IsChecked != null)
                                {
                                    sectionElement.Remove = true;
                                    // This break leaves the SectionElements loop of the current
                                    // section; scanning continues with the next section.
                                    break;
                                }
                                if (nodeSection.IsChecked == true || nodeSection.IsChecked == null)
                                {
                                    sectionElement.Remove = false;
                                }
                            }

                            foreach (Node nodeSectionElement in nodeSection.Children)
                            {
                                if (sectionElement.SectionElementNodeId == nodeSectionElement.Id)
                                {
                                    if (nodeSectionElement.IsChecked == false && nodeSectionElement.IsChecked != null)
                                    {
                                        // There is no break here, so every matching child is
                                        // applied in turn and the last match decides the element's
                                        // flag.
                                        sectionElement.Remove = true;
                                    }
                                    else if (nodeSectionElement.IsChecked == true || nodeSectionElement.IsChecked == null)
                                    {
                                        sectionElement.Remove = false;
                                    }
                                }
                            }

                            foreach (var subSectionElement in sectionElement.SubSectionElements)
                            {
                                if (subSectionElement.SubSectionElementNodeId == nodeSection.Id)
                                {
                                    if (nodeSection.IsChecked == false && nodeSection.IsChecked != null)
                                    {
                                        subSectionElement.Remove = true;
                                        // This break leaves the SubSectionElements loop of the
                                        // current element.
                                        break;
                                    }
                                    if (nodeSection.IsChecked == true || nodeSection.IsChecked == null)
                                    {
                                        subSectionElement.Remove = false;
                                    }
                                }

                                foreach (Node nodeSectionElement in nodeSection.Children)
                                {
                                    foreach (Node nodeSecondSectionElement in nodeSectionElement.Children)
                                    {
                                        if (subSectionElement.SubSectionElementNodeId == nodeSecondSectionElement.Id)
                                        {
                                            if (nodeSecondSectionElement.IsChecked == false && nodeSecondSectionElement.IsChecked != null)
                                            {
                                                subSectionElement.Remove = true;
                                                // This break leaves only the innermost loop over the
                                                // grandchildren of the current child.
                                                break;
                                            }
                                            if (nodeSecondSectionElement.IsChecked == true || nodeSecondSectionElement.IsChecked == null)
                                            {
                                                subSectionElement.Remove = false;
                                            }
                                        }
                                    }
                                }


                                foreach (var innerSubSectionElement in subSectionElement.InnerSubSectionElements)
                                {
                                    if (innerSubSectionElement.InnerSubSectionElementNodeId == nodeSection.Id)
                                    {
                                        if (nodeSection.IsChecked == false && nodeSection.IsChecked != null)
                                        {
                                            innerSubSectionElement.Remove = true;
                                            // This break leaves the InnerSubSectionElements loop
                                            // of the current sub-element.
                                            break;
                                        }
                                        if (nodeSection.IsChecked == true || nodeSection.IsChecked == null)
                                        {
                                            innerSubSectionElement.Remove = false;
                                        }
                                    }

                                    foreach (Node nodeSectionElement in nodeSection.Children)
                                    {
                                        foreach (Node nodeSubSectionElement in nodeSectionElement.Children)
                                        {
                                            foreach (Node nodeSecondSubSectionElement in nodeSubSectionElement.Children)
                                            {
                                                if (innerSubSectionElement.InnerSubSectionElementNodeId == nodeSecondSubSectionElement.Id)
                                                {
                                                    if (nodeSecondSubSectionElement.IsChecked == false && nodeSecondSubSectionElement.IsChecked != null)
                                                    {
                                                        innerSubSectionElement.Remove = true;
                                                    }
                                                    else if (nodeSecondSubSectionElement.IsChecked == true || nodeSubSectionElement.IsChecked == null)
                                                    {
                                                        innerSubSectionElement.Remove = false;
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                    // countCheck goes up once per child, so for a single parent it ends equal to
                    // item.Children.Count. Example: 3 children with one unchecked gives countCheck
                    // 3 and isIndeterminate true, so the parent becomes null. All 3 checked makes
                    // it true. A parent whose children are all unchecked is set to false.
                    countCheck++;
                    // Null counts toward isIndeterminate but not toward countUnchecked, so a
                    // partly checked child keeps the parent from becoming false.
                    if (nodeSection.IsChecked == false || nodeSection.IsChecked == null)
                    {
                        isIndeterminate = true;
                    }
                    if (nodeSection.IsChecked == false)
                    {
                        countUnchecked++;
                    }
                }
                // The counters are declared once before the item loop, so with several items they
                // run on from one item to the next. A parent with no children skips the first
                // three branches and becomes true when no earlier child set isIndeterminate.
                if (countCheck == item.Children.Count && countCheck != 0 && countUnchecked == countCheck)
                {
                    // This goes through the item's setter; if the item is the clinical-document
                    // root, a true or false here rewrites every Remove flag through
                    // UpdateAllChildrent.
                    item.IsChecked = false;
                }
                else if (countCheck != item.Children.Count && countCheck != 0)
                {
                    item.IsChecked = null;
                }
                else if (countCheck == item.Children.Count && isIndeterminate != false)
                {
                    item.IsChecked = null;
                }
                else if (countCheck == item.Children.Count && !isIndeterminate)
                {
                    item.IsChecked = true;
                }
                if (item.Parent.Count != 0)
                {
                    // Walks upward, recounting each ancestor's children with countCheck back at 0,
                    // until a node with no parents is reached.
                    CheckedTreeChild(item.Parent, 0);
                }
            }
        }

        /// <summary>
        /// remove is the new checked state of the document root, so each part's Remove becomes its
        /// inverse. InnerSubSectionElements are updated the same way.
        /// </summary>
        private void UpdateAllChildrent(CcdaDocument ccdaDocument, bool remove)
        {
            // Example: unchecking the root passes remove as false, so every section, element,
            // sub-element and inner sub-element gets Remove true.
            foreach (Section section in ccdaDocument.Sections)
            {
                section.Remove = !remove;

                foreach (SectionElement sectionElement in section.SectionElements)
                {
                    sectionElement.Remove = !remove;

                    foreach (SubSectionElement subSectionElement in sectionElement.SubSectionElements)
                    {
                        subSectionElement.Remove = !remove;

                        foreach (var innerSubSectionElement in subSectionElement.InnerSubSectionElements)
                        {
                            innerSubSectionElement.Remove = !remove;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Need to locate the Current Section based upon the change that has been detected. Current Section will help us to find and 
        /// remove the data we are checking that is in our ccda structure
        /// </summary>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        private string IsSection(string nodeName)
        {
            // Matching is case-insensitive only through this upper-casing, and the result is the
            // upper-case form: "Vital Signs" gives "VITAL SIGNS", while text not in the list gives
            // an empty string. A null nodeName throws here.
            nodeName = nodeName.ToUpper();

            if (nodeName == "ADVANCE DIRECTIVES")
            {
                return "ADVANCE DIRECTIVES";
            }

            if (nodeName == "ALLERGIES, ADVERSE REACTIONS, ALERTS")
            {
                return "ALLERGIES, ADVERSE REACTIONS, ALERTS";
            }

            if (nodeName == "ASSESSMENT")
            {
                return "ASSESSMENT";
            }

            if (nodeName == "CARE TEAM")
            {
                return "CARE TEAM";
            }

            if (nodeName == "ENCOUNTERS")
            {
                return "ENCOUNTERS";
            }

            if (nodeName == "FAMILY HISTORY")
            {
                return "FAMILY HISTORY";
            }

            if (nodeName == "FUNCTIONAL STATUS")
            {
                return "FUNCTIONAL STATUS";
            }

            if (nodeName == "IMMUNIZATIONS")
            {
                return "IMMUNIZATIONS";
            }

            if (nodeName == "INTERVENTIONS PROVIDED")
            {
                return "INTERVENTIONS PROVIDED";
            }

            if (nodeName == "MEDICAL EQUIPMENT")
            {
                return "MEDICAL EQUIPMENT";
            }

            if (nodeName == "MEDICATIONS")
            {
                return "MEDICATIONS";
            }

            if (nodeName == "INSURANCE PROVIDERS")
            {
                return "INSURANCE PROVIDERS";
            }

            if (nodeName == "PLAN OF CARE")
            {
                return "PLAN OF CARE";
            }

            if (nodeName == "PROBLEMS")
            {
                return "PROBLEMS";
            }

            if (nodeName == "PROCEDURES")
            {
                return "PROCEDURES";
            }

            if (nodeName == "RESULTS")
            {
                return "RESULTS";
            }

            if (nodeName == "SOCIAL HISTORY")
            {
                return "SOCIAL HISTORY";
            }

            if (nodeName == "SOCIAL HISTORY (SMOKING STATUS)")
            {
                return "SOCIAL HISTORY (SMOKING STATUS)";
            }

            if (nodeName == "VITAL SIGNS")
            {
                return "VITAL SIGNS";
            }

            if (nodeName == "RECENT VITAL SIGNS")
            {
                return "RECENT VITAL SIGNS";
            }

            if (nodeName == "PROBLEMS/ENCOUNTER DIAGNOSES")
            {
                return "PROBLEMS/ENCOUNTER DIAGNOSES";
            }

            if (nodeName == "REASON FOR VISIT")
            {
                return "REASON FOR VISIT";
            }

            if (nodeName == "TODAY'S INSTRUCTIONS AND PATIENT DECISION AIDS")
            {
                return "TODAY'S INSTRUCTIONS AND PATIENT DECISION AIDS";
            }

            if (nodeName == "REASON FOR REFERRAL")
            {
                return "REASON FOR REFERRAL";
            }

            if (nodeName == "FUNCTIONAL/COGNITIVE STATUS")
            {
                return "FUNCTIONAL/COGNITIVE STATUS";
            }

            if (nodeName == "RECENT LAB RESULTS")
            {
                return "RECENT LAB RESULTS";
            }

            // An empty result tells GetCurrentSection that this node is not a section and to keep
            // climbing.
            return "";
        }

        /// <summary>
        /// This method will find the current section name that we are need to removing
        /// </summary>
        /// <param name="items"></param>
        private void GetCurrentSection(IEnumerable<Node> items)
        {
            foreach (Node item in items)
            {
                // A top node stores this node's own Text rather than the item's, and the loop goes
                // on to the next item.
                if (item.Parent.Count == 0)
                {
                    CurrentSection = Text;
                }
                else
                {
                    var sectionName = IsSection(item.Text);

                    if (!string.IsNullOrEmpty(sectionName))
                    {
                        CurrentSection = sectionName;
                        // This return ends only the current level of recursion; a caller's loop
                        // goes on to its remaining items and can overwrite CurrentSection.
                        return;
                    }
                    // The item's text is not a section name, so the search moves up to the item's
                    // own parents.
                    GetCurrentSection(item.Parent);
                }
            }
        }

    }
}
