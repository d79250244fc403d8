/*
 * Turns a parsed clinical document model into tree-view node collections. After the user marks
 * nodes for removal, it rebuilds the document's XML text with those parts redacted or cut out.
 * FillTree makes one node per section, element, sub-element and inner sub-element, and writes each
 * node's Id back into the model item it shows. The rebuild works on one growing string: the
 * header, then each section wrapped in component tags. Removals are made by string search and
 * replace just after that section is appended, using private helpers that find the whole entry XML
 * referencing an element's content ID in the section's original XML. The visit-tree builders make
 * separate VisitNode trees from a visits XML string or from referral view models.
 */
namespace CALTANIX.Service
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Xml;
    using MessageBox = System.Windows.Forms.MessageBox;
    using CCDAObjects;
    using ViewModel;

    #region TreeViewSvc Class

    /// <summary>
    /// Has no fields, so every method works only on its arguments.
    /// RegenerateCcdaXmlBasedOnTreeViewSelections is the exception: it also writes
    /// Keys.XmlDocumentManagement.CustomizedXmlFileContents and pushes HTML to the review window.
    /// </summary>
    public class TreeViewSvc
    {
        /// <summary>
        /// Rebuilds the document from the header, every section and the footer, applying each
        /// element the user ticked for removal. It stores the result as the customized XML and
        /// refreshes the browser view. It returns false, without saving, when building the text fails.
        /// </summary>
        public bool RegenerateCcdaXmlBasedOnTreeViewSelections(CcdaDocument ccdaDocument)
        {
            // cc is used only for the transform near the end, and ccService only to strip
            // attributes from the XML that is saved.
            var cc = new CXml();
            var ccService = new CcdaDocumentService();

            //Initialize Text
            string text = ccdaDocument.Header;
            // Everything from here to the catch edits the string text. An exception from any
            // helper, including the XmlException that a helper's LoadXml throws before its own
            // try, lands in the catch below.
            try
            {
                // Sections are handled in document order, and each section's removals run right
                // after that section is appended. A Replace at that point can therefore touch the
                // header and earlier sections but never a later section, because later sections
                // are not yet in text. Replace changes every occurrence, not just the one inside
                // the current section.
                foreach (var section in ccdaDocument.Sections)
                {
                    //Append Section Start
                    text += Keys.CcdaXmlTags.ComponentStart + section.SectionXml + Keys.CcdaXmlTags.ComponentEnd;
                    // Each element first gets its own removal, chosen by the upper-cased section
                    // title. Then its sub-elements are visited, and then their inner sub-elements.
                    // Elements not marked Remove skip straight to the sub-element loop.
                    foreach (var sectionElement in section.SectionElements)
                    {
                        // All title comparisons use ToUpper on section.Title, so the section names
                        // below match in any letter case.
                        if (sectionElement.Remove)
                        {
                            // For these four list sections, the element's display text stays in
                            // place with " Redacted" added after it, rather than the element's XML
                            // being replaced.
                            if (section.Title.ToUpper() == "IMMUNIZATIONS" || section.Title.ToUpper() == "ALLERGIES, ADVERSE REACTIONS, ALERTS" || section.Title.ToUpper() == "PROBLEMS/ENCOUNTER DIAGNOSES" || section.Title.ToUpper() == "MEDICATIONS")
                            {
                                string sectionTitle = "";
                                // Every SectionEnd tag is removed from the section's XML. The
                                // chosen resource string plus one SectionEnd is then appended,
                                // which puts the resource text just before the section's closing
                                // tag in text.
                                string newSectionXml = section.SectionXml.Replace(Keys.CcdaXmlTags.SectionEnd, "");
                                if (section.Title.ToUpper() == "IMMUNIZATIONS") { sectionTitle = Properties.Resources.Immunization; }
                                else if (section.Title.ToUpper() == "ALLERGIES, ADVERSE REACTIONS, ALERTS") { sectionTitle = Properties.Resources.Allergies; }
                                else if (section.Title.ToUpper() == "PROBLEMS/ENCOUNTER DIAGNOSES") { sectionTitle = Properties.Resources.Problems; }
                                else if (section.Title.ToUpper() == "MEDICATIONS") { sectionTitle = Properties.Resources.Medications; }
                                // A title outside the four above cannot reach here, so
                                // sectionTitle is always one of the four resource strings.
                                newSectionXml = newSectionXml + sectionTitle + Keys.CcdaXmlTags.SectionEnd;
                                text = text.Replace(section.SectionXml, newSectionXml);

                                // The length is taken before the redaction replaces. A successful
                                // replace always makes text longer, because it appends to the
                                // matched text, so an unchanged length means nothing matched.
                                int lengthBeforeReplacing = text.Length;
                                // When the element itself is the expired-medications heading, the
                                // heading is redacted directly.
                                if (sectionElement.Text.Contains("Recently Expired Outpatient Medications:"))
                                {
                                    text = text.Replace(sectionElement.Text, sectionElement.Text + " Redacted" + Keys.CcdaXmlTags.BrClose);
                                }
                                else
                                {
                                    // Otherwise the heading is hidden behind a fixed token during
                                    // the replace and restored afterwards. This stops an element
                                    // text that also occurs inside the heading, for example
                                    // "Medications:", from getting " Redacted" inserted into the
                                    // heading.
                                    if (text.Contains("Recently Expired Outpatient Medications:"))
                                    {
                                        text = text.Replace("Recently Expired Outpatient Medications:", "E3C32A2EA0E645DEB0C34AD4F67ECE35");
                                    }

                                    // The original text is kept and " Redacted" plus a line break
                                    // is added after every occurrence of it, anywhere in text so
                                    // far.
                                    text = text.Replace(sectionElement.Text, sectionElement.Text + " Redacted" + Keys.CcdaXmlTags.BrClose);

                                    if (text.Contains("E3C32A2EA0E645DEB0C34AD4F67ECE35"))
                                    {
                                        text = text.Replace("E3C32A2EA0E645DEB0C34AD4F67ECE35", "Recently Expired Outpatient Medications:");
                                    }
                                }                                

                                // This is the fallback when the element text was found nowhere.
                                // For the visit-reason element, the label is redacted instead, so
                                // that element still shows a redaction even though its display
                                // text is not in the XML.
                                if (text.Length == lengthBeforeReplacing && sectionElement.SectionElementXml.Contains("*Reasons for today's visit"))
                                {
                                    text = text.Replace("*Reasons for today's visit", "*Reasons for today's visit: Redacted" + Keys.CcdaXmlTags.BrClose);
                                }
                            }
                            else if (section.Title.ToUpper() == "RECENT VITAL SIGNS")
                            {
                                // The vital-sign label checks run in a fixed order: Height,
                                // Weight, Blood Pressure, BMI, then the no-information line. The
                                // first label found decides the replacement. An element matching
                                // none of them is left unchanged. Each branch searches for the
                                // element's XML with Keys.RemoveTag.hl7org stripped, as every
                                // element lookup in this method does.
                                if (sectionElement.SectionElementXml.Contains("Height:"))
                                {
                                    text = text.Replace(sectionElement.SectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), "Height: Redacted" + Keys.CcdaXmlTags.BrClose);
                                }
                                else if (sectionElement.SectionElementXml.Contains("Weight:"))
                                {
                                    text = text.Replace(sectionElement.SectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), "Weight: Redacted" + Keys.CcdaXmlTags.BrClose);
                                }
                                else if (sectionElement.SectionElementXml.Contains("Blood Pressure:"))
                                {
                                    text = text.Replace(sectionElement.SectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), "Blood Pressure: Redacted" + Keys.CcdaXmlTags.BrClose);
                                }
                                else if (sectionElement.SectionElementXml.Contains("BMI:"))
                                {
                                    text = text.Replace(sectionElement.SectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), "BMI: Redacted" + Keys.CcdaXmlTags.BrClose);
                                }
                                else if (sectionElement.SectionElementXml.Contains("No Vital Sign Information for the extraction criteria"))
                                {
                                    text = text.Replace(sectionElement.SectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), "No Vital Sign Information for the extraction criteria Redacted" + Keys.CcdaXmlTags.BrClose);
                                }
                            }
                            else if (section.Title.ToUpper() == "CARE TEAM")
                            {
                                // A care-team element is replaced only when its XML contains its
                                // own display text. It then becomes that text with " Redacted".
                                if (sectionElement.SectionElementXml.Contains(sectionElement.Text))
                                {
                                    text = text.Replace(sectionElement.SectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), sectionElement.Text + " Redacted");
                                    // continue moves on to the next element, so the sub-elements
                                    // and inner sub-elements of this removed care-team element are
                                    // never visited.
                                    continue;
                                }
                            }
                            else if (section.Title.ToUpper() == "PLAN OF CARE" || section.Title.ToUpper() == "TODAY'S INSTRUCTIONS AND PATIENT DECISION AIDS")
                            {
                                // For the four known plan-of-care headings, the heading is kept in
                                // bold and the body becomes " Redacted" followed by two line
                                // breaks.
                                if (sectionElement.SectionElementXml.Contains("Diagnostic Tests awaiting results"))
                                {
                                    text = text.Replace(sectionElement.SectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), Keys.CcdaXmlTags.ContentStyleCodeBold + "Diagnostic Tests awaiting results" + Keys.CcdaXmlTags.ContentEnd + " Redacted" + Keys.CcdaXmlTags.BrClose + Keys.CcdaXmlTags.BrClose);
                                }
                                else if (sectionElement.SectionElementXml.Contains("Future Appointments"))
                                {
                                    text = text.Replace(sectionElement.SectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), Keys.CcdaXmlTags.ContentStyleCodeBold + "Future Appointments" + Keys.CcdaXmlTags.ContentEnd + " Redacted" + Keys.CcdaXmlTags.BrClose + Keys.CcdaXmlTags.BrClose);
                                }
                                else if (sectionElement.SectionElementXml.Contains("Future Scheduled Tests"))
                                {
                                    text = text.Replace(sectionElement.SectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), Keys.CcdaXmlTags.ContentStyleCodeBold + "Future Scheduled Tests" + Keys.CcdaXmlTags.ContentEnd + " Redacted" + Keys.CcdaXmlTags.BrClose + Keys.CcdaXmlTags.BrClose);
                                }
                                else if (sectionElement.SectionElementXml.Contains("Referrals to Other Providers"))
                                {
                                    text = text.Replace(sectionElement.SectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), Keys.CcdaXmlTags.ContentStyleCodeBold + "Referrals to Other Providers" + Keys.CcdaXmlTags.ContentEnd + " Redacted" + Keys.CcdaXmlTags.BrClose + Keys.CcdaXmlTags.BrClose);
                                }
                                else
                                {
                                    // For any other plan-of-care element, the heading is the text
                                    // between the element's first '>' and its first content end
                                    // tag. An empty result means the element had no such heading,
                                    // and the whole element becomes "Redacted".
                                    string headerFomContent = ExtractPlanOfCareHeaderFromContent(sectionElement.SectionElementXml);
                                    if (headerFomContent.Length > 0)
                                    {
                                        text = text.Replace(sectionElement.SectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), Keys.CcdaXmlTags.ContentStyleCodeBold + headerFomContent + Keys.CcdaXmlTags.ContentEnd + " Redacted" + Keys.CcdaXmlTags.BrClose);
                                    }
                                    else
                                    {
                                        text = text.Replace(sectionElement.SectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), "Redacted" + Keys.CcdaXmlTags.BrClose + Keys.CcdaXmlTags.BrClose);
                                    }
                                }
                            }
                            else if (section.Title.ToUpper() == "SOCIAL HISTORY (SMOKING STATUS)" || section.Title.ToUpper() == "SOCIAL HISTORY")
                            {
                                // After the element is redacted, the fixed tobacco counselling
                                // lines are removed from all of text so far, whichever
                                // social-history element was chosen.
                                text = text.Replace(sectionElement.SectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), "Redacted" + Keys.CcdaXmlTags.BrClose + Keys.CcdaXmlTags.BrClose);
                                text = text.Replace("TOBACCO USE AND CESSATION<br />", "");
                                text = text.Replace("Talk to your health care provider or smoking cessation program about ways that you can quit using tobacco.<br />", "");
                                text = text.Replace("For additional support, call your tobacco quit line at 1-800-784-8669", "");
                            }
                            else if (section.Title.ToUpper() == "RECENT LAB RESULTS")
                            {
                                // The table header must be removed before the next line, because
                                // RemoveTableHeaderIfExists finds the header by searching forward
                                // from the element's XML. Once that XML is replaced, it can no
                                // longer be found.
                                text = RemoveTableHeaderIfExists(text, sectionElement.SectionElementXml.Replace(Keys.RemoveTag.hl7org, ""));
                                text = text.Replace(sectionElement.SectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), sectionElement.Text + " Redacted");
                            }
                            else
                            {
                                // Replace throws on a null or empty search string, so elements
                                // without XML are skipped here.
                                if (!string.IsNullOrEmpty(sectionElement.SectionElementXml))
                                {
                                    if (section.Title.ToUpper() == "PROBLEMS/ENCOUNTER DIAGNOSES" && sectionElement.SectionElementXml.Contains(Keys.CcdaXmlTags.TextStartOpen) && !sectionElement.SectionElementXml.Contains(Keys.CcdaXmlTags.TextEnd))
                                    {
                                        // The replacement puts back the text tag that the
                                        // element's XML carried on only one side. An element
                                        // holding only the opening text tag gets TextStart after
                                        // "Redacted", one holding only the closing tag gets
                                        // TextEnd, and the surrounding text element keeps both of
                                        // its tags.
                                        text = text.Replace(sectionElement.SectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), "Redacted" + Keys.CcdaXmlTags.TextStart);
                                    }
                                    else if (sectionElement.SectionElementXml.Contains(Keys.CcdaXmlTags.TextEnd) && !sectionElement.SectionElementXml.Contains(Keys.CcdaXmlTags.TextStartOpen))
                                    {
                                        text = text.Replace(sectionElement.SectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), "Redacted" + Keys.CcdaXmlTags.TextEnd);
                                    }
                                    else
                                    {
                                        text = text.Replace(sectionElement.SectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), "Redacted" + Keys.CcdaXmlTags.BrClose + Keys.CcdaXmlTags.BrClose);
                                    }
                                }
                            }
                        }

                        // tableIndex counts lab-result sub-elements that were removed and had XML,
                        // because it is incremented only inside that branch. It equals
                        // SubSectionElements.Count only when every sub-element of this element was
                        // removed. For example, with 3 sub-elements all marked, the third one
                        // brings it to 3 and triggers the header and empty-table clean-up. If one
                        // is unmarked, the clean-up never runs.
                        int tableIndex = 0;
                        foreach (var subSectionElement in sectionElement.SubSectionElements)
                        {
                            // Sub-elements without XML are skipped, as are those not marked. Their
                            // inner sub-elements are still visited below.
                            if (subSectionElement.Remove && !string.IsNullOrEmpty(subSectionElement.SubSectionElementXml))
                            {
                                // Entries are looked up in the section's original XML from the
                                // model, not in text, so earlier edits to text cannot hide an
                                // entry from the search. The entry found is then removed from text
                                // by exact match.
                                var currentSectionXml = section.SectionXml;
                                string entryText = "";
                                // Only these sections have their structured entry located. For any
                                // other title, entryText stays empty and only the visible XML is
                                // removed further down.
                                if (section.Title.ToUpper() == "PROBLEMS/ENCOUNTER DIAGNOSES"
                                    || section.Title.ToUpper() == "ALLERGIES, ADVERSE REACTIONS, ALERTS"
                                    || section.Title.ToUpper() == "IMMUNIZATIONS"
                                    || section.Title.ToUpper() == "MEDICATIONS"
                                    || section.Title.ToUpper() == "RECENT LAB RESULTS"
                                    || section.Title.ToUpper() == "SOCIAL HISTORY (SMOKING STATUS)"
                                    || section.Title.ToUpper() == "PROCEDURES"
                                    || section.Title.ToUpper() == "VITAL SIGNS"
                                    || section.Title.ToUpper() == "RECENT VITAL SIGNS"
                                    )
                                {
                                    if (section.Title.ToUpper() == "RECENT VITAL SIGNS" || section.Title.ToUpper() == "VITAL SIGNS")
                                    {
                                        // For vital signs, only the start of the sub-element up to
                                        // its first content end tag is passed on, so that what
                                        // follows, such as a value or a separator, is not
                                        // included. A tag found at index 0 is treated as not
                                        // found.
                                        var endOfContentStartTag = subSectionElement.SubSectionElementXml.IndexOf(Keys.CcdaXmlTags.ContentEnd, StringComparison.Ordinal);
                                        if (endOfContentStartTag > 0)
                                        {
                                            // The substring runs 10 characters past the start of
                                            // the found end tag. For example, with the tag at
                                            // index 40, the first 50 characters are kept.
                                            var subSectionElementXmlToUse = subSectionElement.SubSectionElementXml.Substring(0, endOfContentStartTag + 10);
                                            entryText = RemoveCorrespondingEntryNodeInInnerSubSection(currentSectionXml, subSectionElementXmlToUse, section.Title.ToUpper());
                                        }
                                    }
                                    else if (section.Title.ToUpper() == "RECENT LAB RESULTS")
                                    {
                                        // Lab results are table rows, so their entry is found
                                        // through a td ID rather than a content ID.
                                        entryText = RemoveCorrespondingEntryNodeInSubSectionForTables(currentSectionXml, subSectionElement.SubSectionElementXml);
                                        tableIndex += 1;
                                        // This runs once, on the last removed sub-element, when
                                        // every row of the element has gone.
                                        if (tableIndex == sectionElement.SubSectionElements.Count)
                                        {
                                            // The title is searched in the upper-cased section
                                            // XML. The first thead start and end after it are then
                                            // taken from the original section XML, and that exact
                                            // header is cut once from text.
                                            var labResultsIndex = currentSectionXml.ToUpper().IndexOf("RECENT LAB RESULTS", StringComparison.Ordinal);
                                            if (labResultsIndex > 0)
                                            {
                                                var tableHeadStart = currentSectionXml.IndexOf(Keys.CcdaXmlTags.tHeadStart, labResultsIndex, StringComparison.Ordinal);
                                                var tableHeadEnd = currentSectionXml.IndexOf(Keys.CcdaXmlTags.tHeadEnd, labResultsIndex, StringComparison.Ordinal);
                                                // The header is used only when its start lies after
                                                // the title and before the header end. A missing
                                                // tag, index -1, fails this test.
                                                if (tableHeadStart > 0 && tableHeadStart < tableHeadEnd && tableHeadStart > labResultsIndex)
                                                {
                                                    // This changes only the output text. The model's
                                                    // SectionXml keeps its header for later calls.
                                                    var tableHead = currentSectionXml.Substring(tableHeadStart, tableHeadEnd + Keys.CcdaXmlTags.tHeadEnd.Length - tableHeadStart);
                                                    var tableHeadTextIndex = text.IndexOf(tableHead, StringComparison.Ordinal);
                                                    if (tableHeadTextIndex >= 0)
                                                    {
                                                        text = text.Remove(tableHeadTextIndex, tableHead.Length);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        entryText = RemoveCorrespondingEntryNodeInSubSection(currentSectionXml, subSectionElement.SubSectionElementXml);
                                    }
                                }

                                // The entry is replaced by a line break at every place its exact
                                // XML occurs in text so far.
                                if (!string.IsNullOrEmpty(entryText))
                                {
                                    //remove entry
                                    text = text.Replace(entryText, Keys.CcdaXmlTags.BrClose);
                                }

                                // For recent vital signs, the sub-element XML with a trailing ';'
                                // is removed first, so its separator goes too. The bare XML is
                                // removed afterwards. A line break is left in its place only when
                                // the removed XML itself held one, so the line structure is kept.
                                if (section.Title.ToUpper() == "RECENT VITAL SIGNS")
                                {
                                    if (subSectionElement.SubSectionElementXml.Contains(Keys.CcdaXmlTags.BrClose))
                                    {
                                        text = text.Replace(subSectionElement.SubSectionElementXml + ";", Keys.CcdaXmlTags.BrClose);
                                        text = text.Replace(subSectionElement.SubSectionElementXml, Keys.CcdaXmlTags.BrClose);
                                    }
                                    else
                                    {
                                        text = text.Replace(subSectionElement.SubSectionElementXml + ";", "");
                                        text = text.Replace(subSectionElement.SubSectionElementXml, "");
                                    }
                                    // continue skips the remaining title checks and also this
                                    // sub-element's inner sub-elements.
                                    continue;
                                }
                                if (section.Title.ToUpper() == "CARE TEAM")
                                {
                                    // Unlike Replace, this cuts only the first occurrence in text,
                                    // and only when it starts after index 0.
                                    var ind1 = text.IndexOf(subSectionElement.SubSectionElementXml, StringComparison.Ordinal);
                                    if (ind1 > 0)
                                    {
                                        // The text is split around the match. For example, text
                                        // "abcXYZdef" with "XYZ" at index 3 gives "abc" and the 3
                                        // characters after index 6, "def", which join to "abcdef".
                                        var t1 = text.Substring(0, ind1);
                                        var t2 = text.Substring(ind1 + subSectionElement.SubSectionElementXml.Length, text.Length - (ind1 + subSectionElement.SubSectionElementXml.Length));
                                        text = t1 + t2;
                                    }
                                    continue;
                                }
                                if (section.Title.ToUpper() == "RECENT VITAL SIGNS")
                                {
                                    var position1 = subSectionElement.SubSectionElementXml.IndexOf(Keys.CcdaXmlTags.ContentEnd, StringComparison.OrdinalIgnoreCase);
                                    var position2 = subSectionElement.SubSectionElementXml.IndexOf("<br", StringComparison.OrdinalIgnoreCase);
                                    if (position2 > position1)
                                    {
                                        var t = subSectionElement.SubSectionElementXml.Substring(position1 + Keys.CcdaXmlTags.ContentEnd.Length, position2 - (position1 + Keys.CcdaXmlTags.ContentEnd.Length));
                                        var updatedContent = subSectionElement.SubSectionElementXml.Replace(t, "");

                                        text = text.Replace(subSectionElement.SubSectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), updatedContent);
                                        continue;
                                    }
                                }
                                // The row's XML is removed without leaving a line break. After the
                                // last counted row, the first empty tbody pair in text is located.
                                if (section.Title.ToUpper() == "RECENT LAB RESULTS")
                                {
                                    text = text.Replace(subSectionElement.SubSectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), "");

                                    if (tableIndex == sectionElement.SubSectionElements.Count)
                                    {
                                        var testIndex = text.IndexOf(Keys.CcdaXmlTags.tBodyStart + Keys.CcdaXmlTags.tBodyEnd, StringComparison.Ordinal);
                                        if (testIndex > 1)
                                        {
                                            // The table is widened from the nearest table start
                                            // before the empty body to the next table end after
                                            // it. The whole table is then replaced by one line
                                            // break.
                                            int stopperIndex = text.LastIndexOf(Keys.CcdaXmlTags.TableStartOpen, testIndex, StringComparison.Ordinal);
                                            if (stopperIndex > 0)
                                            {
                                                var stopper2Index = text.IndexOf(Keys.CcdaXmlTags.TableEnd, testIndex, StringComparison.Ordinal);
                                                if (stopper2Index > stopperIndex)
                                                {
                                                    // The substring ends 8 characters past the start of
                                                    // the found table end tag.
                                                    var theRemainder = text.Substring(stopperIndex, stopper2Index + 8 - stopperIndex);
                                                    if (!string.IsNullOrEmpty(theRemainder))
                                                    {
                                                        text = text.Replace(theRemainder, Keys.CcdaXmlTags.BrClose);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    continue;
                                }
                                // Instructions sub-elements are removed with no replacement text.
                                // Every other section leaves a line break where the sub-element
                                // was.
                                if (section.Title.ToUpper() == "TODAY'S INSTRUCTIONS AND PATIENT DECISION AIDS")
                                {
                                    text = text.Replace(subSectionElement.SubSectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), "");
                                }
                                else
                                {
                                    text = text.Replace(subSectionElement.SubSectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), Keys.CcdaXmlTags.BrClose);
                                }
                                // After any other removal, the first empty tbody pair anywhere in
                                // text (header or earlier sections included) causes its whole
                                // enclosing table to be removed, leaving nothing in its place.
                                // Only one such table is removed per sub-element.
                                var testIndex2 = text.IndexOf(Keys.CcdaXmlTags.tBodyStart + Keys.CcdaXmlTags.tBodyEnd, StringComparison.Ordinal);
                                if (testIndex2 > 0)
                                {
                                    var stopper1Index = text.LastIndexOf(Keys.CcdaXmlTags.TableStartOpen, testIndex2, StringComparison.Ordinal);
                                    if (stopper1Index > 0)
                                    {
                                        var stopper2Index = text.IndexOf(Keys.CcdaXmlTags.TableEnd, testIndex2, StringComparison.Ordinal);
                                        if (stopper2Index > stopper1Index)
                                        {
                                            // As above, the removed span ends 8 characters past
                                            // the start of the table end tag.
                                            var theRemainder = text.Substring(stopper1Index, stopper2Index + 8 - stopper1Index);
                                            if (!string.IsNullOrEmpty(theRemainder))
                                            {
                                                text = text.Replace(theRemainder, "");
                                            }
                                        }
                                    }
                                }
                            }

                            //Foreach InnerSubSection
                            foreach (var innerSubSectionElement in subSectionElement.InnerSubSectionElements)
                            {
                                // Inner sub-elements are handled even when their parent
                                // sub-element was not marked. Each marked inner sub-element with
                                // XML has its entry looked up in the original section XML.
                                if (innerSubSectionElement.Remove && !string.IsNullOrEmpty(innerSubSectionElement.InnerSubSectionElementXml))
                                {
                                    var currentSectionXml = section.SectionXml;
                                    // The upper-cased title is passed in so the helper can pick
                                    // entryRelationship or text blocks for the allergies and
                                    // medications sections.
                                    var entryText = RemoveCorrespondingEntryNodeInInnerSubSection(currentSectionXml, innerSubSectionElement.InnerSubSectionElementXml, section.Title.ToUpper());
                                    if (!string.IsNullOrEmpty(entryText))
                                    {
                                        //remove entry
                                        if (entryText.Contains(Keys.CcdaXmlTags.BrClose2))
                                        {
                                            // When the entry holds the BrClose2 break, one such
                                            // break is left behind. Otherwise the entry is removed
                                            // entirely.
                                            text = text.Replace(entryText, Keys.CcdaXmlTags.BrClose2);
                                        }
                                        else
                                        {
                                            text = text.Replace(entryText, "");
                                        }
                                    }
                                    // The inner sub-element's own visible XML is then removed,
                                    // with Keys.RemoveTag.hl7org stripped before the search.
                                    text = text.Replace(innerSubSectionElement.InnerSubSectionElementXml.Replace(Keys.RemoveTag.hl7org, ""), "");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while building the text is reported. The partly built text is not
                // saved or displayed, and the method returns false.
                MessageBox.Show(ex.Message, "Regenerate CCDA Xml Based On TreeView Selections");
                return false;
            }


            // Each pass adds one more "<br />" and removes table bodies holding exactly that many
            // breaks and nothing else. So bodies with 1 to 200 breaks are removed: pass 0 removes
            // a body with one break, and pass 199 removes one with 200.
            string temp = "";
            for (int i = 0; i < 200; i++)
            {
                temp = temp + "<br />";
                text = text.Replace(Keys.CcdaXmlTags.tBodyStart + temp + Keys.CcdaXmlTags.tBodyEnd, "");
            }

            // Doubled separators are collapsed in a single pass. For example, ";;;" becomes ";;",
            // not ";".
            text = text.Replace(";;", ";");
            text = text.Replace(",,", ",");
            text = text.Replace("</i>; ", "</i> ");
            text += ccdaDocument.Footer;

            // Escape every ampersand before the XSL transform. This includes ones that are already
            // entities, such as "&lt;" becoming "&amp;lt;".
            text = text.Replace("&", "&amp;");
            // Only the transformed output has U+FFFD replacement characters turned into spaces.
            // The saved XML keeps them.
            string txt = cc.TransformXml(text).Replace("\uFFFD", " ");

            // These replacements drop HTML fragments made of only a dash and zero to six commas,
            // as line-break items or list items, plus a line break followed by ';'.
            txt = txt.Replace("- , <br>", "");
            txt = txt.Replace("- , , <br>", "");
            txt = txt.Replace("- , , , <br>", "");
            txt = txt.Replace("- , , , , <br>", "");
            txt = txt.Replace("- , , , , , <br>", "");
            txt = txt.Replace("- , , , , , , <br>", "");
            txt = txt.Replace("<li> - </li>", "");
            txt = txt.Replace("<li> - , </li>", "");
            txt = txt.Replace("<li> - , , </li>", "");
            txt = txt.Replace("<li> - , </li>", "");
            txt = txt.Replace("<li> - , , , </li>", "");
            txt = txt.Replace("<li> - , , , , </li>", "");
            txt = txt.Replace("<li> - , , , , , </li>", "");
            txt = txt.Replace("<br>;", "");

            // The saved XML is taken from the escaped text before the transform, so it keeps
            // "&amp;". Only the HTML passed to the browser below gets the ampersands back.
            CALTANIX.Keys.XmlDocumentManagement.CustomizedXmlFileContents = ccService.RemoveMscidAttributes(text);
            txt = txt.Replace("&amp;", "&");
            RefreshBrowser(txt, ccdaDocument.CurrentSection);
            return true;
        }

        /// <summary>
        /// Shows the rebuilt page in the review window (WPF; apart, so the rebuild itself also loads
        /// where WPF is not).
        /// </summary>
        private static void RefreshBrowser(string html, string selectedSection)
        {
            Views.CCDACustomization.RefreshBrowser(html, selectedSection);
        }

        /// <summary>
        /// Parses the row XML and walks its top-level tr nodes and their td children with an ID
        /// attribute. It returns the XML of the first entry in the section XML that references "#"
        /// plus such an ID. It returns an empty string when none is found or an exception is
        /// caught. Malformed row XML throws from LoadXml, which is outside the try, to the caller.
        /// </summary>
        private string RemoveCorrespondingEntryNodeInSubSectionForTables(string subSectionXml, string innerSubSectionXml)
        {
            var xDoc = new XmlDocument();
            xDoc.LoadXml(innerSubSectionXml);
            try
            {
                foreach (XmlNode node in xDoc.ChildNodes)
                {
                    if (node.Name == Keys.CcdaXmlNodes.tr)
                    {
                        foreach (XmlNode contentNode in node.ChildNodes)
                        {
                            if (contentNode.Name == Keys.CcdaXmlNodes.td && contentNode.Attributes != null && contentNode.Attributes["ID"] != null)
                            {
                                var contentId = contentNode.Attributes["ID"].Value;
                                if (contentId != null)
                                {
                                    // A reference found at index 0 is treated the same as not
                                    // found.
                                    var indexOfListItem = subSectionXml.IndexOf("#" + contentId, StringComparison.Ordinal);
                                    if (indexOfListItem > 0)
                                    {
                                        // The entry start is the last "<entry " before the
                                        // reference, with "<entry>" as the second choice. The end
                                        // is the first "</entry>" after the reference.
                                        var tdStartIndex = subSectionXml.LastIndexOf("<entry ", indexOfListItem, StringComparison.Ordinal);
                                        if (tdStartIndex < 0) { tdStartIndex = subSectionXml.LastIndexOf("<entry>", indexOfListItem, StringComparison.Ordinal); }
                                        if (tdStartIndex > 0)
                                        {
                                            var tdEndIndex = subSectionXml.IndexOf("</entry>", indexOfListItem, StringComparison.Ordinal);
                                            if (tdEndIndex > tdStartIndex)
                                            {
                                                // "</entry>" is 8 characters, so the result ends
                                                // just after the closing tag. For example, a start
                                                // at 100 and the end tag at 400 give 400 + 8 - 100 =
                                                // 308 characters.
                                                var theReMainder = subSectionXml.Substring(tdStartIndex, tdEndIndex + 8 - tdStartIndex);
                                                if (!string.IsNullOrEmpty(theReMainder))
                                                {
                                                    return theReMainder;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (XmlException xmlEx)
            {
                MessageBox.Show(xmlEx.Message, "Remove Corresponding EntryNode In SubSection For Tables");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Remove Corresponding EntryNode In SubSection For Tables");
            }
            return "";
        }

        /// <summary>
        /// Finds the XML block that references the content ID of an inner element. The block is an
        /// entry for most sections, an entryRelationship for allergies, or a text block for
        /// medications. It returns an empty string when none applies.
        /// </summary>
        private string RemoveCorrespondingEntryNodeInInnerSubSection(string subSectionXml, string innerSubSectionXml, string sectionTitle)
        {
            var xDoc = new XmlDocument();
            //Assure that we are dealing with a valid xml
            string temp;
            // Anything after the last '>' is cut, so LoadXml gets markup only. For example,
            // "<content ID=\"a\">x</content>; " loses the trailing "; ". Input without any '>' is
            // passed on unchanged.
            if (innerSubSectionXml.EndsWith(">"))
            {
                temp = innerSubSectionXml;
            }
            else
            {
                var hasIndexOfCloseTag = innerSubSectionXml.LastIndexOf(">", StringComparison.Ordinal);
                temp = hasIndexOfCloseTag > 0 ? innerSubSectionXml.Substring(0, hasIndexOfCloseTag + 1) : innerSubSectionXml;
            }
            xDoc.LoadXml(temp);
            try
            {
                foreach (XmlNode node in xDoc.ChildNodes)
                {
                    // Only top-level content nodes are checked, and the first one whose ID leads
                    // to a block decides the result.
                    if (node.Name == Keys.CcdaXmlNodes.content && node.Attributes != null)
                    {
                        XmlAttribute tt = node.Attributes["ID"];
                        if (tt != null)
                        {
                            var contentId = node.Attributes["ID"].Value;
                            var indexOfListItem = subSectionXml.IndexOf("#" + contentId, StringComparison.Ordinal);
                            if (indexOfListItem > 0)
                            {
                                // For allergies, only IDs containing '_' are looked up. For
                                // medications, only IDs ending in 'S' are looked up. Any other ID
                                // in these two sections returns an empty string rather than
                                // falling back to the entry search below.
                                if (sectionTitle == "ALLERGIES, ADVERSE REACTIONS, ALERTS" || sectionTitle == "MEDICATIONS")
                                {
                                    if (sectionTitle == "ALLERGIES, ADVERSE REACTIONS, ALERTS" && contentId.Contains("_"))
                                    {
                                        var entryStart = subSectionXml.LastIndexOf("<entryRelationship ", indexOfListItem, StringComparison.Ordinal);
                                        if (entryStart < 0) { entryStart = subSectionXml.LastIndexOf("<entryRelationship", indexOfListItem, StringComparison.Ordinal); }
                                        if (entryStart > 0)
                                        {
                                            var entryEnd = subSectionXml.IndexOf("</entryRelationship>", indexOfListItem, StringComparison.Ordinal);
                                            if (entryEnd > entryStart)
                                            {
                                                // "</entryRelationship>" is 20 characters, so the
                                                // block ends just after its closing tag.
                                                var theReMainder = subSectionXml.Substring(entryStart, entryEnd + 20 - entryStart);
                                                if (!string.IsNullOrEmpty(theReMainder))
                                                {
                                                    return theReMainder;
                                                }
                                            }
                                        }
                                    }
                                    if (sectionTitle == "MEDICATIONS")
                                    {
                                        // Compares the last character of the ID only,
                                        // case-sensitively.
                                        if (contentId.Substring(contentId.Length - 1, 1) == "S")
                                        {
                                            var textStart = subSectionXml.LastIndexOf("<text", indexOfListItem, StringComparison.Ordinal);
                                            if (textStart < 0) { textStart = subSectionXml.LastIndexOf("<text ", indexOfListItem, StringComparison.Ordinal); }
                                            if (textStart > 0)
                                            {
                                                var textEnd = subSectionXml.IndexOf("</text>", indexOfListItem, StringComparison.Ordinal);
                                                if (textEnd > textStart)
                                                {
                                                    // "</text>" is 7 characters, so the block ends just
                                                    // after its closing tag.
                                                    var theReMainder = subSectionXml.Substring(textStart, textEnd + 7 - textStart);
                                                    if (!string.IsNullOrEmpty(theReMainder))
                                                    {
                                                        return theReMainder;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // For every other section, the nearest enclosing entry is
                                    // returned, using the same start and end search as the table
                                    // version.
                                    var entryStart = subSectionXml.LastIndexOf("<entry ", indexOfListItem, StringComparison.Ordinal);
                                    if (entryStart < 0) { entryStart = subSectionXml.LastIndexOf("<entry>", indexOfListItem, StringComparison.Ordinal); }
                                    if (entryStart > 0)
                                    {
                                        var entryEnd = subSectionXml.IndexOf("</entry>", indexOfListItem, StringComparison.Ordinal);
                                        if (entryEnd > entryStart)
                                        {
                                            var theReMainder = subSectionXml.Substring(entryStart, entryEnd + 8 - entryStart);
                                            if (!string.IsNullOrEmpty(theReMainder))
                                            {
                                                return theReMainder;
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (XmlException xmlEx)
            {
                MessageBox.Show(xmlEx.Message, "Remove Corresponding EntryNode In Inner SubSection");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Remove Corresponding EntryNode In Inner SubSection");
            }
            return "";
        }

        /// <summary>
        /// Parses the sub-element XML and walks top-level item nodes and their content children
        /// with an ID. It returns the first entry in the section XML that references "#" plus that
        /// ID. Only an entry start written as "&lt;entry " with a space is searched for here.
        /// </summary>
        private string RemoveCorrespondingEntryNodeInSubSection(string sectionXml, string subSectionXml)
        {
            // ReSharper disable once IdentifierTypo
            var xDoc = new XmlDocument();
            xDoc.LoadXml(subSectionXml);
            try
            {
                foreach (XmlNode node in xDoc.ChildNodes)
                {
                    if (node.Name == Keys.CcdaXmlNodes.item)
                    {
                        foreach (XmlNode contentNode in node.ChildNodes)
                        {
                            if (contentNode.Name == Keys.CcdaXmlNodes.content && contentNode.Attributes != null && contentNode.Attributes["ID"] != null)
                            {
                                var contentId = contentNode.Attributes["ID"].Value;
                                if (contentId != null)
                                {
                                    var indexOfListItem = sectionXml.IndexOf("#" + contentId, StringComparison.Ordinal);
                                    if (indexOfListItem > 0)
                                    {
                                        // An entry starting at index 0, or not found at all, is
                                        // skipped and the search moves on to the next content ID.
                                        var entryStart = sectionXml.LastIndexOf("<entry ", indexOfListItem, StringComparison.Ordinal);
                                        if (entryStart > 0)
                                        {
                                            var entryEnd = sectionXml.IndexOf("</entry>", indexOfListItem, StringComparison.Ordinal);
                                            if (entryEnd > entryStart)
                                            {
                                                var theReMainder = sectionXml.Substring(entryStart, entryEnd + 8 - entryStart);
                                                if (!string.IsNullOrEmpty(theReMainder))
                                                {
                                                    return theReMainder;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (XmlException xmlEx)
            {
                MessageBox.Show(xmlEx.Message, "Remove Corresponding EntryNode In SubSection");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Remove Corresponding EntryNode In SubSection");
            }
            return "";
        }

        /// <summary>
        /// Builds a tree from a visits XML string with four levels. The "Visits" node comes first,
        /// then children whose names start with '_', then their "Visit" children showing their
        /// inner text, then those visits' "VisitString" children. Every node below "Visits" is
        /// highlighted, and each node's Parent collection receives its parent.
        /// </summary>
        public ObservableCollection<VisitNode> FillVisitTree(string xmlContents)
        {
            var root = new ObservableCollection<VisitNode>();
            root.Clear();
            var xDoc = new XmlDocument();

            // LoadXml is outside the try, so malformed XML throws to the caller instead of showing
            // a message.
            xDoc.LoadXml(xmlContents);

            try
            {
                // ReSharper disable once IdentifierTypo
                foreach (XmlNode node in xDoc.ChildNodes)
                {
                    // Only top-level nodes of the document are checked, so "Visits" must be the
                    // root element to be used.
                    if (node.Name == "Visits")
                    {
                        var visitNode = new VisitNode { Text = node.Name };
                        root.Add(visitNode);

                        foreach (XmlNode visitTextNode in node.ChildNodes)
                        {
                            // Compares the first character of the element name with '_'.
                            if (visitTextNode.Name.Substring(0, "_".Length) == "_")
                            {
                                var visitTextTextNode = new VisitNode { Text = visitTextNode.Name, Highlight = true };
                                visitTextTextNode.Parent.Add(visitNode);
                                visitNode.Children.Add(visitTextTextNode);

                                foreach (XmlNode visitStringNode in visitTextNode.ChildNodes)
                                {
                                    if (visitStringNode.Name == "Visit")
                                    {
                                        var visitStringTextNode = new VisitNode { Text = visitStringNode.InnerText, VisitString = visitStringNode.InnerText, Highlight = true };
                                        visitStringTextNode.Parent.Add(visitTextTextNode);
                                        visitTextTextNode.Children.Add(visitStringTextNode);
                                        // A missing "id" attribute makes Attributes["id"] null.
                                        // Reading Value then throws, the message is shown, and the
                                        // partly built tree is returned.
                                        if (visitStringNode.HasChildNodes && visitStringNode.Attributes != null)
                                        {
                                            visitStringTextNode.VisitDescriptor = visitStringNode.Attributes["id"].Value;
                                        }

                                        foreach (XmlNode visitNodeThatWeMatterNode in visitStringNode.ChildNodes)
                                        {
                                            // VisitString nodes keep the element name as their
                                            // text and carry the inner text in VisitString.
                                            if (visitNodeThatWeMatterNode.Name == "VisitString")
                                            {
                                                var visitNodeThatWeMatterTextNode = new VisitNode { Text = visitNodeThatWeMatterNode.Name, VisitString = visitNodeThatWeMatterNode.InnerText, Highlight = true };
                                                visitNodeThatWeMatterTextNode.Parent.Add(visitStringTextNode);
                                                visitStringTextNode.Children.Add(visitNodeThatWeMatterTextNode);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (XmlException xmlEx)
            {
                MessageBox.Show(xmlEx.Message, "Fill Visit Tree");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fill Visit Tree");
            }
            return root;
        }

        /// <summary>
        /// Mirrors the document model as Node objects under one ClinicalDocument root. Each model
        /// item gets its node's Id so the two can be matched later. It then reorders the care-team
        /// children so "Visit Provider:" items come first.
        /// </summary>
        public ObservableCollection<Node> FillTree(CcdaDocument ccdaDocument)
        {
            var root = new ObservableCollection<Node>();

            // Every node holds a reference to the same CcdaDocument passed in.
            var clinicalDocNode = new Node { Text = Keys.CcdaXmlNodes.ClinicalDocument, CCDADocument = ccdaDocument };
            root.Add(clinicalDocNode);

            foreach (var section in ccdaDocument.Sections)
            {
                var sectionNode = new Node { Text = section.Title, CCDADocument = ccdaDocument };
                section.SectionNodeId = sectionNode.Id;
                sectionNode.Parent.Add(clinicalDocNode);
                clinicalDocNode.Children.Add(sectionNode);
                foreach (var sectionElement in section.SectionElements)
                {
                    // Elements with empty text get no node, and neither do any of their
                    // sub-elements or inner sub-elements, so their node Ids are never set here.
                    if (!string.IsNullOrEmpty(sectionElement.Text))
                    {
                        var sectionElementNode = new Node { Text = sectionElement.Text, CCDADocument = ccdaDocument };
                        sectionElement.SectionElementNodeId = sectionElementNode.Id;
                        sectionElementNode.Parent.Add(sectionNode);
                        sectionNode.Children.Add(sectionElementNode);

                        foreach (var subSectionElement in sectionElement.SubSectionElements)
                        {
                            var subSectionElementNode = new Node { Text = subSectionElement.Text, CCDADocument = ccdaDocument };
                            subSectionElement.SubSectionElementNodeId = subSectionElementNode.Id;
                            subSectionElementNode.Parent.Add(sectionElementNode);
                            sectionElementNode.Children.Add(subSectionElementNode);

                            foreach (var innerSubSectionElement in subSectionElement.InnerSubSectionElements)
                            {
                                var innerSubSectionElementNode = new Node { Text = innerSubSectionElement.Text, CCDADocument = ccdaDocument };
                                innerSubSectionElement.InnerSubSectionElementNodeId = innerSubSectionElementNode.Id;
                                innerSubSectionElementNode.Parent.Add(subSectionElementNode);
                                subSectionElementNode.Children.Add(innerSubSectionElementNode);
                            }
                        }
                    }
                }
            }

            // The first pass collects every "Visit Provider:" child of every care-team node. The
            // second pass collects all other children, and the third installs the combined list.
            // Order inside each group is kept. With more than one care-team section, each one ends
            // up holding the same list with children from all of them.
            var collection = new ObservableCollection<Node>();
            foreach (var node in root)
            {
                foreach (var subNode in node.Children)
                {
                    if (subNode.Text.ToUpper() == "CARE TEAM")
                    {
                        foreach (var subSubNode in subNode.Children)
                        {
                            if (subSubNode.Text == "Visit Provider:")
                            {
                                collection.Add(subSubNode);
                            }
                        }
                    }
                }
            }
            foreach (var node in root)
            {
                foreach (var subNode in node.Children)
                {
                    if (subNode.Text.ToUpper() == "CARE TEAM")
                    {
                        foreach (var subSubNode in subNode.Children)
                        {
                            if (subSubNode.Text != "Visit Provider:")
                            {
                                collection.Add(subSubNode);
                            }
                        }
                    }
                }
            }
            // Children is replaced, but the moved nodes' Parent collections are left as they were.
            foreach (var node in root)
            {
                foreach (var subNode in node.Children)
                {
                    if (subNode.Text.ToUpper() == "CARE TEAM")
                    {
                        subNode.Children = collection;
                    }
                }
            }

            return root;
        }

        /// <summary>
        /// An empty list yields an empty tree. Otherwise the tree has one root labelled with
        /// dateOfService, one visit-detail node and one reference node per referral beneath it.
        /// </summary>
        public ObservableCollection<VisitNode> FillRefVisitTree(List<ReferralTabViewModel> referrals, string dateOfService)
        {
            var visitTree = new ObservableCollection<VisitNode>();
            if (referrals.Count == 0) { return visitTree; }
            var visitNode = new VisitNode { Text = dateOfService };
            visitTree.Add(visitNode);
            var visitActionableStatus = "";
            // The loop stops after the first referral, so the visit details shown come from that
            // referral alone.
            foreach (var referral in referrals)
            {
                visitActionableStatus = " Visit Detail: (Time: " + referral.VisitTime + "; Location: " + referral.VisitLocation + "; Status: " + referral.VisitStatus + "; Email: " + referral.Email + "; Fax: " + referral.FaxNumber + ")";
                break;
            }
            // ReSharper disable once InconsistentNaming
            var hasFaxNumber = referrals.Any(it => it.HasFaxNumber);
            // The email and fax flags on the root and the visit-detail node are true when any
            // referral has one. Each reference node carries its own referral's flags.
            var hasEmail = referrals.Any(it => it.HasEmail);
            var visitTextTextNode = new VisitNode { Text = visitActionableStatus, RefHasEmail = hasEmail, RefHasFaxNumber = hasFaxNumber };
            visitTextTextNode.Parent.Add(visitNode);
            visitNode.Children.Add(visitTextTextNode);
            visitNode.RefHasEmail = hasEmail;
            visitNode.RefHasFaxNumber = hasFaxNumber;

            // Each reference node keeps the referral's identifiers (visit string, visit ID,
            // descriptor, referral IEN and reference number) alongside its display text.
            foreach (var referral in referrals)
            {
                var visitStringTextNode = new VisitNode
                {
                    Text = " Reference Detail: (Ref#: " + referral.ReferenceNumber + "; RefType: " + referral.Type + "; Status: " + referral.Status + "; Vendor: " + "; Email: " + referral.Email + "; Fax: " + referral.FaxNumber + ")",
                    VisitString = referral.VisitString,
                    VisitId = referral.VisitId,
                    VisitDescriptor = referral.VisitDescriptor,
                    ReferralIen = referral.ReferralIen,
                    ReferenceNumber = referral.ReferenceNumber,
                    RefHasEmail = referral.HasEmail,
                    RefHasFaxNumber = referral.HasFaxNumber
                };
                visitStringTextNode.Parent.Add(visitTextTextNode);
                visitTextTextNode.Children.Add(visitStringTextNode);
            }
            return visitTree;
        }

        /// <summary>
        /// Groups referrals by VisitDate, making one top node per distinct date. Each referral on
        /// that date adds its own visit-detail node with one reference node beneath it.
        /// </summary>
        public ObservableCollection<VisitNode> FillRefVisitTree2(List<ReferralTabViewModel> referrals)
        {
            var listOfDistinctReferralDates = new List<string>();
            // Distinct compares the date strings exactly, so the same date written two ways gives
            // two top nodes.
            List<string> referralVisitDates = referrals.Select(referral => referral.VisitDate).ToList();
            listOfDistinctReferralDates.AddRange(referralVisitDates.Distinct());

            ObservableCollection<VisitNode> visitTree = new ObservableCollection<VisitNode>();
            visitTree.Clear();
            try
            {
                // ReSharper disable once IdentifierTypo
                foreach (var item in listOfDistinctReferralDates)
                {
                    var visitNode = new VisitNode { Text = item };
                    visitTree.Add(visitNode);
                    foreach (var referral in referrals)
                    {
                        if (referral.VisitDate == item)
                        {
                            var visitActionableStatus = " Visit Detail: (Time: " + referral.VisitTime + "; Location: " + referral.VisitLocation + "; Status: " + referral.VisitStatus + ")";
                            var hasEmail = referral.HasEmail;
                            var hasFaxNumber = referral.HasFaxNumber;
                            var visitTextTextNode = new VisitNode { Text = visitActionableStatus, RefHasEmail = referral.HasEmail, RefHasFaxNumber = referral.HasFaxNumber };
                            visitTextTextNode.Parent.Add(visitNode);
                            visitNode.Children.Add(visitTextTextNode);
                            // The date node's flags are overwritten by each referral on that date,
                            // so the last one wins. For example, an email-holding referral
                            // followed by one without leaves RefHasEmail false.
                            visitNode.RefHasEmail = hasEmail;
                            visitNode.RefHasFaxNumber = hasFaxNumber;
                            var visitStringTextNode = new VisitNode
                            {
                                Text = " Reference Detail: (Ref#: " + referral.ReferenceNumber + "; RefType: " + referral.Type + "; Status: " + referral.Status + "; Vendor: " + "; Email: " + referral.Email + "; Fax: " + referral.FaxNumber + ")",
                                VisitString = referral.VisitString,
                                VisitId = referral.VisitId,
                                VisitDescriptor = referral.VisitDescriptor,
                                ReferralIen = referral.ReferralIen,
                                ReferenceNumber = referral.ReferenceNumber,
                                RefHasEmail = referral.HasEmail,
                                RefHasFaxNumber = referral.HasFaxNumber
                            };
                            visitStringTextNode.Parent.Add(visitTextTextNode);
                            visitTextTextNode.Children.Add(visitStringTextNode);
                        }
                    }
                }
            }
            catch (XmlException xmlEx)
            {
                MessageBox.Show(xmlEx.Message, "Fill Ref Visit Tree");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fill Ref Visit Tree");
            }
            return visitTree;
        }

        /// <summary>
        /// Returns the text between the first '&gt;' of the XML and the first content end tag after
        /// it. It returns an empty string when that tag is not found after the '&gt;'.
        /// </summary>
        private string ExtractPlanOfCareHeaderFromContent(string xmlContent)
        {
            // With no '>' the index is -1, and the next IndexOf rejects a negative start index
            // with an exception. That exception reaches the catch in the caller.
            var textIndex = xmlContent.IndexOf(">", StringComparison.Ordinal);
            var componentStopper = xmlContent.IndexOf(Keys.CcdaXmlTags.ContentEnd, textIndex, StringComparison.Ordinal);
            if (componentStopper > textIndex)
            {
                // The length excludes the '>' itself. For example, with '>' at 15 and the end tag
                // at 21, it takes 21 - 1 - 15 = 5 characters starting at 16.
                return xmlContent.Substring(textIndex + 1, componentStopper - 1 - textIndex);
            }
            return "";
        }

        /// <summary>
        /// Removes the first thead block that follows the element's XML in the text and returns the
        /// text. The text is returned unchanged when there is no thead, the element is not found
        /// after index 0, or the end tag is missing.
        /// </summary>
        private string RemoveTableHeaderIfExists(string customizedXml, string elementSectionXml)
        {
            if (customizedXml.Contains(Keys.CcdaXmlTags.tHeadStart))
            {
                var elementSectionIndex = customizedXml.IndexOf(elementSectionXml, StringComparison.Ordinal);
                if (elementSectionIndex > 0)
                {
                    // The thead search starts at the element itself, so a header before the
                    // element is never removed, but one in any later part of the text can be.
                    var tableHeadStart = customizedXml.IndexOf(Keys.CcdaXmlTags.tHeadStart, elementSectionIndex, StringComparison.Ordinal);
                    if (tableHeadStart > elementSectionIndex)
                    {
                        var tableHeadEnd = customizedXml.IndexOf(Keys.CcdaXmlTags.tHeadEnd, tableHeadStart, StringComparison.Ordinal);
                        if (tableHeadEnd > tableHeadStart)
                        {
                            // The span runs from the thead start through the whole end tag, so
                            // Remove deletes exactly the header block.
                            var theResidue = customizedXml.Substring(tableHeadStart, tableHeadEnd + Keys.CcdaXmlTags.tHeadEnd.Length - tableHeadStart);
                            customizedXml = customizedXml.Remove(tableHeadStart, theResidue.Length);
                        }
                    }
                }
            }
            return customizedXml;
        }

        /// <summary>
        /// Parses a section's XML and returns the inner text of the first text child of a top-level
        /// section node, or an empty string. LoadXml here is not wrapped in a try, so malformed XML
        /// throws to the caller.
        /// </summary>
        private string GetSectionTextNodeText(string sectionXml)
        {
            // ReSharper disable once IdentifierTypo
            var xDoc = new XmlDocument();
            xDoc.LoadXml(sectionXml);

            foreach (XmlNode node in xDoc.ChildNodes)
            {
                // Only a section node at the top of the parsed XML is checked, so the section must
                // be the root element.
                if (node.Name == Keys.CcdaXmlNodes.section)
                {
                    foreach (XmlNode textNode in node.ChildNodes)
                    {
                        if (textNode.Name == Keys.CcdaXmlNodes.text)
                        {
                            return textNode.InnerText;
                        }
                    }
                }
            }
            return "";
        }
    }
    #endregion TreeViewSvc
}
