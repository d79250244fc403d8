/*
 * Loads the embedded CDA stylesheet and uses it to turn a CCDA XML string into HTML text.
 * TransformXml drives the work: it reads the stylesheet resource, points its self-references at a
 * temporary file, and writes both the stylesheet and the input XML to the temp folder. It then
 * runs XslCompiledTransform and passes the result through UpdateCareTeamProviders and
 * AddRedactedBlurb. The temporary files are removed in a finally block whatever the outcome.
 * GetCdaXsl, GetCdaXsl2 and GetCdaXml return resource text unchanged, or an empty string when the
 * resource is missing.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Xsl;
using MessageBox = System.Windows.Forms.MessageBox;
using CALTANIX.Service;

namespace CALTANIX.Service
{
    public class CXml
    {
        /// <summary>
        /// Reads the whole embedded CDA stylesheet as text, and returns an empty string when the
        /// resource is not found in the executing assembly.
        /// </summary>
        public string GetCdaXsl()
        {
            string myStringData = "";
            Stream resstream = Assembly.GetExecutingAssembly().GetManifestResourceStream("CALTANIX.Resources.CDA.xslt");
            if (resstream != null)
            {
                using (StreamReader sr = new StreamReader(resstream))
                {
                    myStringData = sr.ReadToEnd();
                }
            }

            return (myStringData);
        }


        /// <summary>
        /// Gives the same result as GetCdaXsl, but the resource stream is also wrapped in a using
        /// block. Direct.Submit attaches this text to the outgoing email.
        /// </summary>
        public string GetCdaXsl2()
        {
            string myStringData = "";
            using (Stream resstream = Assembly.GetExecutingAssembly().GetManifestResourceStream("CALTANIX.Resources.CDA.xslt"))
            {
                if (resstream != null)
                {
                    using (StreamReader sr = new StreamReader(resstream))
                    {
                        myStringData = sr.ReadToEnd();
                    }
                }
            }

            return (myStringData);
        }


        /// <summary>
        /// Returns a MemoryStream positioned at 0 that holds s as written with StreamWriter's
        /// default encoding. The caller owns the returned stream.
        /// </summary>
        Stream StringToStream(string s)
        {
            var stream = new MemoryStream();

            // The writer is flushed rather than disposed, because disposing it would also close
            // the MemoryStream being returned.
            var sw = new StreamWriter(stream);
            sw.Write(s);
            sw.Flush();
            stream.Position = 0;

            return stream;
        } // End StringToStream


        /// <summary>
        /// Reads from position 0 to the end as UTF-8 text. The stream must support seeking, and it
        /// is closed when the reader is disposed.
        /// </summary>
        static string StreamToString(Stream stream)
        {
            stream.Position = 0;
            using (StreamReader reader = new StreamReader(stream, System.Text.Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        } // End StreamToString



        /// <summary>
        /// Returns the transformed HTML, or an empty string when the stylesheet resource is missing
        /// or the transform produces no output. Any exception is shown in a message box and then
        /// rethrown to the caller.
        /// </summary>
        public string TransformXml(string xmlContent)
        {
            string tempXslPath = null;
            string tempXmlPath = null;
            try
            {
                Stream resStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("CALTANIX.Resources.CDA.xslt");
                if (resStream == null)
                {
                    return "";
                }

                // StreamToString also closes resStream when its reader is disposed.
                string content = StreamToString(resStream);

                // Getting Path for a temporary XSL file for doc() to resolve
                tempXslPath = Path.GetTempPath();
                // A fresh GUID name keeps concurrent calls from overwriting each other's temporary
                // stylesheet.
                string xstfrandomFileName = Guid.NewGuid() + ".xslt";
                tempXslPath = tempXslPath + xstfrandomFileName;

                // Replacing the xslt content with document property pointed to the saved file
                string xsltContent = content.Replace("document('')", "document('" + tempXslPath + "')");

                // After the replacement, document('') inside the stylesheet names this file, so
                // the file must exist on disk for the whole transform.
                File.WriteAllText(tempXslPath, xsltContent);
                // Saving the XSLT file to a temporary path - doing this because XmlResolver resolves only from the assembely location
                // and not from anywhere else.


                // Save the XML file to a Temp Path
                tempXmlPath = Path.GetTempPath();
                string randomFileName = Guid.NewGuid() + ".xml";
                tempXmlPath = tempXmlPath + randomFileName;

                // The input XML is read back from this file by the XmlReader below, not from the
                // string.
                File.WriteAllText(tempXmlPath, xmlContent);

                //------------ END OF FILE SAVE LOGIC ----------------//


                XmlReaderSettings setting = new XmlReaderSettings();
                // DTDs are allowed in the stylesheet, while the null resolver keeps the reader
                // from fetching any external entity or DTD file.
                setting.ProhibitDtd = false;
                setting.XmlResolver = null;
                // The stylesheet is compiled from the rewritten string, not from the temporary
                // file. The file only serves the document() lookups.
                XmlReader xslReader = XmlReader.Create(StringToStream(xsltContent), setting);

                var transformer = new XslCompiledTransform();

                XsltSettings settings = new XsltSettings();
                // The document() function is off by default in XsltSettings. Without this setting
                // the rewritten self-reference could not be followed.
                settings.EnableDocumentFunction = true;

                // XmlUrlResolver lets document() open the temporary stylesheet by its absolute
                // file path.
                transformer.Load(xslReader, settings, new XmlUrlResolver());

                var t = new MemoryStream();

                XmlReaderSettings xmlSetting = new XmlReaderSettings();
                // DTDs in the input are parsed, but with a null resolver no external DTD or entity
                // is loaded.
                xmlSetting.DtdProcessing = DtdProcessing.Parse;
                xmlSetting.XmlResolver = null;
                using (XmlReader xmlReader = XmlReader.Create(tempXmlPath, xmlSetting))
                {
                    transformer.Transform(xmlReader, null, t);
                }
                // Rewinds the output so the reader starts at the beginning of what the transform
                // wrote.
                t.Seek(0, SeekOrigin.Begin);
                StreamReader reader1 = new StreamReader(t);
                var transformed = reader1.ReadToEnd();

                // An empty result returns early, and the finally block still deletes both
                // temporary files.
                if (string.IsNullOrEmpty(transformed))
                {
                    return "";
                }

                t.Close();

                // Delete file from the disk
                File.Delete(tempXmlPath);
                // The finally block deletes the same paths again. File.Delete does not throw when
                // the file is already gone.
                File.Delete(tempXslPath);

                // The post-processing runs in a fixed order: provider lines are reordered first,
                // then a fixed text fragment is removed, and last the redaction note is added to
                // the heading.
                transformed = UpdateCareTeamProviders(transformed);
                transformed = transformed.Replace("���<br>", "");
                transformed = AddRedactedBlurb(transformed);


                return transformed;
            }

            catch (Exception ex)
            {
                // Shows the error to the user, then a bare throw passes the original exception and
                // stack trace on to the caller.
                MessageBox.Show(ex.Message, "Transform Xml");
                throw;
            }
            finally
            {
                // Runs on every exit, including the early returns and a rethrown exception. A null
                // path means that file was never created.
                if (tempXmlPath != null) File.Delete(tempXmlPath);
                if (tempXslPath != null) File.Delete(tempXslPath);
            }


        } // End TransformXml


        /// <summary>
        /// Appends a notice to the H1 header that some information
        /// may have been redacted.
        /// </summary>
        /// <param name="customXml">Customized Xml with text replaced in place
        /// of images if there were images</param>
        private static string AddRedactedBlurb(string customXml)
        {
            // Only the first start tag and the first end tag are located. Example: with the start
            // tag at 10 and the end tag at 40, end becomes the note followed by the end tag, and
            // every occurrence of the end tag is then replaced. An absent start tag gives -1, so
            // any end tag still qualifies; an absent end tag leaves the text unchanged.
            var firstElement = customXml.IndexOf(Keys.CcdaXmlTags.H1Start, StringComparison.Ordinal);
            var lastElement = customXml.IndexOf(Keys.CcdaXmlTags.H1End, StringComparison.Ordinal);
            var end = "";
            if (lastElement > firstElement)
            {
                end = customXml.Substring(lastElement, Keys.CcdaXmlTags.H1End.Length);
                // The note uses the HTML entity &ndash;, so it is meant to be read in the HTML
                // output.
                end = " &ndash; Some information may have been redacted at patients request or legal requirement." + end;
            }
            if (!string.IsNullOrEmpty(end))
            {
                customXml = customXml.Replace(Keys.CcdaXmlTags.H1End, end);
            }
            return customXml;
        }


        /// <summary>
        /// Italicizes redacted provider labels and, when there is more than one
        /// provider line, reorders the provider lines in descending order.
        /// </summary>
        /// <param name="transformedXMl">HTML Output of XSL and XML transform</param>
        string UpdateCareTeamProviders(string transformedXMl)
        {
            // Works line by line on the text split at '\n'. Any '\r' stays on its line.
            var lines = transformedXMl.Split('\n');
            var providerLines = new System.Collections.Generic.List<string>();
            var fixedProviderLines = new System.Collections.Generic.List<string>();


            var index = 0;
            var count = 0;
            var fixedIndexes = new System.Collections.Generic.List<int>();
            foreach (var li in lines)
            {
                // A line counts as a provider line if it has an italic Visit or Secondary Provider
                // label, or a plain label followed by 'Redacted'.
                if (li.Contains("<i>Visit Provider:</i>")
                    || li.Contains("<i>Secondary Provider:</i>")
                    || li.Contains("Visit Provider: Redacted")
                    || li.Contains("Secondary Provider: Redacted"))
                {
                    string fixedLi;
                    // Plain redacted labels get the same <i> markup as the italic ones, so all
                    // matching lines share one label format before sorting.
                    if (li.Contains("Secondary Provider: Redacted"))
                    {
                        fixedLi = li.Replace("Secondary Provider:", "<i>Secondary Provider:</i>");
                    }
                    else if (li.Contains("Visit Provider: Redacted"))
                    {
                        fixedLi = li.Replace("Visit Provider:", "<i>Visit Provider:</i>");
                    }
                    else
                    {
                        fixedLi = li;
                    }

                    providerLines.Add(fixedLi);
                    fixedProviderLines.Add(fixedLi);
                    // fixedIndexes records where each provider line sat, so the sorted lines can
                    // be written back into the same slots.
                    fixedIndexes.Add(index);
                    count++;
                }
                index++;
            }


            index = 0;
            count = 0;
            var newList = new System.Collections.Generic.List<string>();
            // With zero or one matching line the input string is returned unchanged, and any plain
            // redacted label edited above is not applied.
            if (providerLines.Count > 1)
            {
                // Sort then Reverse gives descending order under the default string comparer.
                // Example: a '<i>Visit Provider:</i>' line and a '<i>Secondary Provider:</i>' line
                // come out Visit first, since S sorts before V.
                providerLines.Sort();
                providerLines.Reverse();
                foreach (var li in lines)
                {
                    // The k-th provider slot in document order receives the k-th line of the
                    // descending list. All other lines keep their place.
                    if (fixedIndexes.Contains(index))
                    {
                        newList.Add(providerLines[count]);
                        count++;
                    }
                    else
                    {
                        newList.Add(li);
                    }

                    index++;
                }

                // Lines are concatenated with no separator, so the '\n' characters removed by
                // Split do not appear in the returned text.
                transformedXMl = "";
                foreach (var li in newList)
                {
                    transformedXMl += li;
                }
            }
            return transformedXMl;
        }


        /// <summary>
        /// Looks up fileName as a manifest resource name in the assembly of this object's runtime
        /// type. Returns its text, or an empty string when no such resource exists.
        /// </summary>
        public string GetCdaXml(string fileName)
        {


            string myStringData = "";
            Stream resstream = GetType().Assembly.GetManifestResourceStream(fileName);
            if (resstream != null)
            {
                using (StreamReader reader = new StreamReader(resstream))
                {
                    myStringData = reader.ReadToEnd();
                }
            }

            return (myStringData);
        }
    }
}
