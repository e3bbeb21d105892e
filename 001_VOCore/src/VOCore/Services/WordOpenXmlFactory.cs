/*
 * Fills a .docx template with values from a string-keyed dictionary and writes the result to a new
 * file. ProcessWordTemplate builds the document into the shared m_Docx and m_Body fields. It then
 * repeats five kinds of pass over the body (sub-template insertion, picture tags, bracketed text
 * tags, loop blocks and table row expansion) until a whole round changes nothing, because one pass
 * can bring in tags that another fills. Every pass except sub-template insertion relies on
 * ReplaceParagraphText, which finds a tag even when it is split across runs. Loop copies rename
 * their leftover tags per list entry, so later rounds treat each copy's sections, tables and
 * nested loops as separate tags.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace VOCore.Services
{
    /// <summary>
    /// Works on one document at a time through its two fields, which ProcessWordTemplate sets, so
    /// calls on one instance must not overlap.
    /// </summary>
    public class WordOpenXmlFactory
    {
        /// <summary>
        /// Main document being filled. It also receives the parts and hyperlinks brought in from
        /// sub-templates, and the picture parts.
        /// </summary>
        WordprocessingDocument m_Docx;
        /// <summary>
        /// Body of m_Docx, set before any pass runs; every pass reads and edits only its top-level
        /// children.
        /// </summary>
        Body m_Body;

        public WordOpenXmlFactory()
        {
        }

        /// <summary>
        /// Returns true or throws: no path returns false, since every catch block rethrows as
        /// DocxTemplateException. Keys in kv carry no brackets, and the value type selects the
        /// pass: a string fills text or names a sub-template or image file, null clears a tag,
        /// List&lt;string&gt; serves sections and loop name lists, and
        /// List&lt;Dictionary&lt;string,string&gt;&gt; serves table rows and loop bodies.
        /// </summary>
        public Boolean ProcessWordTemplate(string Templatefilename, string OutPutDocxFilename, Dictionary<string, object> kv)
        {
            Boolean rBool = false;//处理成功：true,失败：false

            //判断模板文件是否可用！

            if (string.IsNullOrEmpty(Templatefilename))
            {
                throw new DocxTemplateException("模板文件名为空，将终止处理！ ");
            }

            // The extension is checked only for an existing file; a missing one goes on to
            // CreateFromTemplate, whose FileNotFoundException is mapped below.
            FileInfo TemplatefileInfo = new FileInfo(Templatefilename);
            if (TemplatefileInfo.Exists == true)
            {
                //检查文件名后缀，只能是docx
                string exName = TemplatefileInfo.Extension;
                exName = exName.ToLower();
                // Lowercased and stripped of its dot, so ".DOCX" passes as "docx" while a .dotx
                // file is rejected.
                exName = exName.Substring(1, exName.Length - 1);
                const string okEx = "docx";
                if (string.Equals(exName, okEx) != true)
                {
                    throw new DocxTemplateException("模板文件不是Docx格式，将终止处理！ ");
                }
            }


            //以模板创建一个临时的docx文档
            try
            {
                // A new document is made from the template instead of the template being opened
                // for editing; output reaches disk only through SaveAs in SaveToNewDocxFile.
                m_Docx = WordprocessingDocument.CreateFromTemplate(Templatefilename, false);
                rBool = true;//成功打开模板
            }
            catch (FileFormatException)
            {
                throw new DocxTemplateException("模板文件内部数据错误，将终止处理！");
            }
            catch (DirectoryNotFoundException)
            {
                throw new DocxTemplateException("模板文件路径没有找到，将终止处理！");
            }
            catch (DriveNotFoundException)
            {
                throw new DocxTemplateException("模板文件没有找到指定的磁盘驱动器，将终止处理！");
            }
            catch (PathTooLongException)
            {
                throw new DocxTemplateException("模板文件名、路径过长，将终止处理！");
            }
            catch (FileNotFoundException)
            {
                throw new DocxTemplateException("没有找到指定的模板文件，将终止处理！");
            }
            catch (IOException ex)
            {
                // Reached only by IO failures not caught above, since those types derive from
                // IOException; this catch must stay last.
                throw new DocxTemplateException(ex.Message);
            }

            if (rBool == true)
            {
                //处理过程开始

                //初始化处理的文档句柄
                m_Body = m_Docx.MainDocumentPart.Document.Body;

                // Each flag records whether its pass changed anything in the current round.
                Boolean bBool = true;  //替换模板子模板时处理的效果
                Boolean iBool = true;  //替换模板图片效果
                Boolean tBool = true;  //替换模板文本效果
                Boolean lBool = true;  //循环替代效果
                Boolean trBool = true; //处理节段效果

                //多次循环，以解决插入子模板、循环之后，里面仍有可替代内容

                do
                {
                    // Sub-templates and images run before the text pass because their values are
                    // strings too, and the text pass would otherwise replace "[模板.x]" or "[图.x]"
                    // tags with the file path. Sub-templates come first, so picture and text tags
                    // they bring in are handled in the same round.
                    bBool = ReplaceDocxMainTextsBySubTemplates(kv);
                    iBool = ReplaceDocTexstByImages(kv);
                    tBool = ReplaceDocxMainTextsByTexts(kv);
                    lBool = ReplaceLoopTags(kv);
                    trBool = ReplaceMainTablesRowsCellsText(kv);
                    // Text runs again after loops and tables, so values that their copies bring in
                    // are filled this round. This second result overwrites tBool, and the loop
                    // stops when a full round reports no change.
                    tBool = ReplaceDocxMainTextsByTexts(kv);
                }
                while ((bBool || iBool || tBool || lBool || trBool) == true);

                ////处理过程完成，最后保存
                SaveToNewDocxFile(OutPutDocxFilename);
            }
            return (rBool);
        }

        /// <summary>
        /// Handles keys matching 模板 plus at least two more characters, e.g. "模板.A". A top-level
        /// body paragraph whose whole text is exactly "[模板.A]" is swapped for the body content of
        /// the .docx named by the string value. A marker that shares its paragraph with other text,
        /// or sits in a table cell, is left as it is. Returns true if any marker was replaced.
        /// </summary>
        private Boolean ReplaceDocxMainTextsBySubTemplates(Dictionary<string, object> kv)
        {
            Boolean rBool = false;

            foreach (KeyValuePair<string, object> keyValuePair in kv)
            {
                string key = keyValuePair.Key;
                object v_object = keyValuePair.Value;

                //替换子模板内容
                string sTag = Regex.Match(key, @"^模板.(.)+$").Value;
                if (sTag.Length > 0)
                {
                    key = "[" + sTag + "]";
                    if (v_object is String)
                    {
                        //替换功能实现，替代子模板 方式为 直接替换该段落，嵌入子模板。

                        //在 body里面寻找标记所在的段落，然后替换！
                        foreach (Paragraph paragraph in m_Body.Elements<Paragraph>())
                        {
                            if (paragraph.InnerText == key)
                            {
                                //首先把子模板，读取到子段落集合里面，以便后面替换
                                List<OpenXmlCompositeElement> elementsList = new List<OpenXmlCompositeElement>();
                                GetTemplateFileElements((string)v_object, elementsList);

                                //在把子模板的每个元素从后往前插到被替段落的前面，然后再将被替代的段落删除，则完成替代！
                                foreach (OpenXmlCompositeElement e in elementsList)
                                {
                                    // Inserting each element before the marker keeps the
                                    // sub-template's order: A then B gives A, B, marker, and
                                    // removing the marker leaves A, B. Elements that are neither
                                    // paragraphs nor tables, such as the sub-template's section
                                    // properties, are not inserted.
                                    if (e is Paragraph )
                                    {
                                        paragraph.InsertBeforeSelf((Paragraph)e);
                                    }
                                    if (e is Table )
                                    {
                                        paragraph.InsertBeforeSelf((Table)e);
                                    }
                                   
                                }//foreach子模板插入
                                //最后将模板标记段落删除
                                paragraph.Remove();
                                rBool = true;//有替换子模板处理

                            }//if 遍历段落内容，找到标记段落来
                        }//遍历段落结束
                    }//if替代的是子模板处理
                }
            }//遍历k-v结构
            return (rBool);
        }//ReplaceDocxTextsBySubTemplates

        //打开指定的子模板文件，并将该子模板的子元素读取出来，
        //[NOTE]:
        //请注意替代的方式！
        //1，把待替换的段落，在其前面插入子模板段落。
        //2，再把待替换的段落删除。
        private void GetTemplateFileElements(string templatefilename, List<OpenXmlCompositeElement> elementsList)
        {
            // This local shadows the field. Below, m_Docx is the sub-template and this.m_Docx is
            // the main document that receives parts and links. It starts null so that finally
            // closes only a package that actually opened.
            WordprocessingDocument m_Docx = null;

            //判断子模板文件是否可用！

            if (string.IsNullOrEmpty(templatefilename))
            {
                throw new DocxTemplateException("子模板文件名为空，将终止处理！ ");
            }

            FileInfo TemplatefileInfo = new FileInfo(templatefilename);
            if (TemplatefileInfo.Exists == true)
            {
                //检查文件名后缀，只能是docx
                string exName = TemplatefileInfo.Extension;
                exName = exName.ToLower();
                exName = exName.Substring(1, exName.Length - 1);
                const string okEx = "docx";
                if (string.Equals(exName, okEx) != true)
                {
                    throw new DocxTemplateException("子模板文件不是Docx格式，将终止处理！ ");
                }
            }
            try
            {
                //打开子模板
                m_Docx = WordprocessingDocument.Open(templatefilename, false);
                // Parts and hyperlinks are looked up while the sub-template is still open, before
                // finally closes it, so the relationship rewrite below has to happen here.
                MainDocumentPart source = m_Docx.MainDocumentPart, target = this.m_Docx.MainDocumentPart;
                // List numbering is carried over only when the main document has none of its own.
                if (source.NumberingDefinitionsPart != null && target.NumberingDefinitionsPart == null)
                {
                    target.AddPart(source.NumberingDefinitionsPart);
                }
                foreach (OpenXmlCompositeElement e in m_Docx.MainDocumentPart.Document.Body.Elements<OpenXmlCompositeElement>())
                {
                    //并添加到每个子模板的子元素结构里面
                    //!!!这里特别注意：必须用Clone，不可以直接使用元素，因为，必须在这里先关闭子模板的句柄！

                    OpenXmlCompositeElement clone = (OpenXmlCompositeElement)e.Clone();
                    // Relationship ids (pictures, hyperlinks) name the sub-template's parts and
                    // links: these are copied into the main document and the ids replaced.
                    foreach (OpenXmlElement d in clone.Descendants())
                    {
                        foreach (OpenXmlAttribute a in d.GetAttributes().Where(x => x.NamespaceUri == "http://schemas.openxmlformats.org/officeDocument/2006/relationships"))
                        {
                            IdPartPair part = source.Parts.FirstOrDefault(p => p.RelationshipId == a.Value);
                            HyperlinkRelationship link = source.HyperlinkRelationships.FirstOrDefault(h => h.Id == a.Value);
                            // Each id is looked up first among the sub-template's parts, then
                            // among its hyperlinks, and is kept unchanged if neither matches. A
                            // picture's r:embed thus points at whatever id the main document gives
                            // the added part.
                            string id = part != null ? target.GetIdOfPart(target.AddPart(part.OpenXmlPart))
                                : link != null ? target.AddHyperlinkRelationship(link.Uri, link.IsExternal).Id : a.Value;
                            d.SetAttribute(new OpenXmlAttribute(a.Prefix, a.LocalName, a.NamespaceUri, id));
                        }
                    }
                    elementsList.Add(clone);
                }//foreach OK
                return;
            }
            catch (FileFormatException)
            {
                throw new DocxTemplateException("子模板文件内部数据错误，将终止处理！");
            }
            catch (DirectoryNotFoundException)
            {
                throw new DocxTemplateException("子模板文件路径没有找到，将终止处理！");
            }
            catch (DriveNotFoundException)
            {
                throw new DocxTemplateException("子模板文件没有找到指定的磁盘驱动器，将终止处理！");
            }
            catch (PathTooLongException)
            {
                throw new DocxTemplateException("子模板文件名、路径过长，将终止处理！");
            }
            catch (FileNotFoundException)
            {
                throw new DocxTemplateException("没有找到指定的子模板文件，将终止处理！");
            }
            catch (IOException ex)
            {
                throw new DocxTemplateException(ex.Message);
            }
            finally
            {
                // Runs after success and after any exception, so an opened sub-template is always
                // closed before its clones are used.
                if (m_Docx != null)
                {
                    m_Docx.Close();
                }
            }
        }

        //替代文字=========================
        //对应速度较快的替代文字
        private Boolean ReplaceDocxMainTextsByTexts(Dictionary<string, object> kv)
        {
            //更多的可能是替代文参照
            Boolean rBool = false;

            if (kv.Equals(null) == true)
            {
                return false;
            }

            // Fills "[key]" tags in top-level body paragraphs, then in paragraphs directly inside
            // the cells of top-level tables. A string value replaces the tag and a null value
            // removes it. A non-empty List<string> under a key matching 节段 and a dot plus text
            // spreads over one paragraph per line. Returns true if anything changed.
            foreach (Paragraph paragraph in m_Body.Elements<Paragraph>())
            {

                //替代文本，此处替代仅实现了“段落”的内容替代！
                foreach (KeyValuePair<string, object> keyValuePair in kv)
                {
                    string key = keyValuePair.Key;
                    object v_object = keyValuePair.Value;
                    Boolean bBool = false;

                    if (v_object is string && v_object != null)
                    {
                        //首先要判断是节段设置段落还是一般的文字段落
                        key = "[" + key + "]";
                        if (v_object == null) v_object = "";
                        string innerText = paragraph.InnerText;

                        // The run list is non-empty only when at least one occurrence was
                        // replaced, which is what marks a change.
                        List<Run> list = ReplaceParagraphText(paragraph, key, (string)v_object);
                        bBool = (list == null || list.Count() == 0) ? false : true;
                        rBool = rBool || bBool;
                    }
                    else
                    {
                        // Null is not a string, so null values land here and the tag is cleared.
                        if (!(v_object is string)
                            && (v_object == null))
                        {
                            //为null是清空操作
                            key = "[" + key + "]";
                            if (v_object == null) v_object = "";

                            List<Run> list = ReplaceParagraphText(paragraph, key, "");
                            bBool = (list == null || list.Count() == 0) ? false : true;
                            rBool = rBool || bBool;
                        }
                        else if (v_object is List<string>)
                        {
                            // Only paragraphs that already hold the tag are tried, and only keys
                            // such as "节段.intro" that start with 节段 and a dot. Other List<string>
                            // values, such as loop name lists, do nothing here.
                            if (paragraph.InnerText.Contains("[" + key + "]"))
                            {
                                Boolean bSect = false;
                                try
                                {
                                    bSect = Regex.IsMatch(key, @"^(节段)\.(.)+");
                                }
                                catch (System.ArgumentException ex)
                                {
                                    throw ex;
                                }
                                if (bSect == true)
                                {
                                    if (((List<string>)v_object).Count > 0)
                                    {
                                        bBool = ReplaceSectionByText(paragraph, key, (List<string>)v_object);
                                        rBool = rBool || bBool;
                                    }
                                    else
                                    {
                                        if (v_object == null)
                                        {
                                            key = "[" + key + "]";
                                            List<Run> list = ReplaceParagraphText(paragraph, key, "");
                                            rBool = true;
                                        }
                                    }

                                }
                            }
                        }

                    }

                }//遍历文本字典结束
            }//遍历

            //替换表格内容
            Dictionary<string, string> kvString = new Dictionary<string, string>();
            // Only string values go to the table pass, bracketed here. Null values are not
            // strings, so clearing by null reaches body paragraphs only.
            foreach (KeyValuePair<string, object> keyValuePair in kv)
            {
                string key = keyValuePair.Key;
                object v_object = keyValuePair.Value;
                if (v_object is string)
                {
                    string cObject = (String)v_object;
                    key = "[" + key + "]";
                    if (v_object == null) cObject = "";
                    kvString.Add(key, cObject);
                }
            }
            //遍历文档
            foreach (Table table in m_Body.Elements<Table>())
            {
                // Left and right tags are empty because the keys already carry brackets.
                Boolean bBool = ReplaceTableByTexts(table, kvString, "", "");
                rBool = rBool || bBool;
            }

            return (rBool);
        }//ReplaceWordprocessingTextsByTexts


        //处理 [节段] 段落内容替换为换行
        private Boolean ReplaceSectionByText(Paragraph paragraph, string key, List<string> v_object)
        {
            // Items are joined with no separator, so line breaks must come from "\n" inside them:
            // ["a\n", "b"] gives "a\nb", which is later split into paragraphs a and b. The caller
            // passes a non-empty list.
            string CombinedString = null;
            key = "[" + key + "]";

            foreach (string s_object in v_object)
            {
                CombinedString += s_object;
            }
            ReplaceParagraphText(paragraph, key, CombinedString);
            RelpaceSectionEndTagInParagraphWithReturn(paragraph, CombinedString, "\n");

            // Always true, because the caller already checked that the tag is present.
            return true;

        }

        //将段落内容按“返回\n”行分割后增加行
        private void RelpaceSectionEndTagInParagraphWithReturn(Paragraph paragraph, string sectiontext, string sectionendtag)
        {
            // The paragraph keeps the first line, and each further line gets its own copy of the
            // paragraph with the same formatting. For "a\nb\nc", the paragraph becomes a, copies b
            // and c go before the spare clone in that order, and the spare is removed, giving a,
            // b, c. Text with no "\n" adds the spare and removes it again, so nothing changes.
            string[] delimiters = { sectionendtag };
            string[] splitrow = sectiontext.Split(delimiters, StringSplitOptions.None);

            //先替换掉原来的内容
            ReplaceParagraphText(paragraph, sectiontext, splitrow[0]);

            //克隆新的段落，然后再逆序添加
            Paragraph newParagraph = (Paragraph)paragraph.Clone();
            paragraph.InsertAfterSelf(newParagraph);

            //从后面插入，可以保持正常顺序
            for (int n = 1; n < splitrow.Count(); n++)
            {
                Paragraph np = (Paragraph)newParagraph.Clone();
                // The copy's whole text is replaced by the line, so any text that sat beside the
                // tag appears only in the first paragraph.
                ReplaceParagraphText(np, np.InnerText, splitrow[n]);
                newParagraph.InsertBeforeSelf(np); //从后面插入，可以保持正常顺序

            }
            //移除克隆源
            newParagraph.Remove();
        }


        //根据[Field]，将[参照]表格元素进行替换成文本内容
        private Boolean ReplaceTableByTexts(Table table, Dictionary<string, string> kv, string tag_left, string tag_right)
        {
            // Tries every key in every paragraph directly inside each cell, with tag_left and
            // tag_right wrapped around each key. ReCreateTable therefore passes "[" and "]" for
            // keys like "表.g.col", while callers with bracketed keys pass empty strings. Null or
            // empty values clear the tag. Paragraphs in nested tables are not reached. Returns
            // true if any tag was replaced.
            Boolean rBool = false;
            //替换表格内容

            //逐行读取表的行
            foreach (TableRow row in table.Elements<TableRow>())
            {
                int i = table.Elements<TableRow>().Count();

                //第二遍读取每行表的列，此处用Enumerable.ToList
                foreach (TableCell cell in row.Elements<TableCell>().ToList())
                {
                    //进行文本替代
                    foreach (Paragraph paragraph in cell.Elements<Paragraph>())
                    {
                        foreach (KeyValuePair<string, string> keyValuePair in kv)
                        {
                            string key = keyValuePair.Key;
                            string v_object = keyValuePair.Value;

                            key = tag_left + key + tag_right;  //前后标记一般不需要
                            if (string.IsNullOrEmpty(v_object)) v_object = "";
                            List<Run> list = ReplaceParagraphText(paragraph, key, v_object);
                            Boolean bBool2 = (list == null || list.Count() == 0) ? false : true;
                            rBool = rBool || bBool2;


                        }//替代字符串结束
                    }//paragraph结束

                }//cell结束


            }//row结束
            return (rBool);
        }//ReplaceTableByTexts

       
        //一般文本的替代实现
        private List<Run> ReplaceParagraphText(Paragraph paragraph, string key, string value)
        {
            // Replaces every occurrence of key among the paragraph's direct runs, even when Word
            // has split it across runs. Returns the run where each replaced occurrence began, one
            // per round, or null if key is empty or equals value. Those runs keep their
            // properties, so the value takes the formatting of the run that held the tag's start;
            // picture insertion appends to these runs.
            List<Run> trackRuns = new List<Run>();

            // Skipping key == value matters: otherwise the text would still contain the key after
            // each round and the loop below would not end.
            if (key == value || string.IsNullOrEmpty(key) == true) return (null);
            //这是要先判断在段落里面是否存在替代标记，如果存在，则担子啊的替换处理


            while (true)
            {
                // Only direct Run children count, so a tag inside a hyperlink or other wrapper is
                // neither seen nor replaced.
                string innerText = string.Concat(paragraph.Elements<Run>().Select(r => r.InnerText));
                int n, index = 0;
                n = key.Length;
                // 如果不包含空标记，则不处理
                if (innerText.Contains(key) == false) break;

                // Each round rereads the run text because the previous replacement changed it. The
                // loop ends once the key no longer occurs.
                index = innerText.IndexOf(key, 0);

                //1,只要存在替代，则必很哪个替代就存。
                List<Run> tmp = new List<Run>();
                string tmpS = null;
                // Collects the runs from the one where the key starts through the one where it
                // ends. For "[na" + "m" + "e]", with the key "[name]" starting at 0, tmp holds all
                // three runs. Only direct child runs count, and the text searched above is built
                // from those same runs.
                foreach (Run items in paragraph.Elements<Run>())
                {
                    tmpS += items.InnerText; ;

                    // A run is collected only once the accumulated text reaches past the key's
                    // start, so runs lying wholly before the key are skipped.
                    if (tmpS.Length > index)
                    {
                        tmp.Add(items);

                    }
                    if (tmpS.Contains(key) == true)
                    {
                        break;

                    }

                }//foreach

                // The start run is recorded before it is edited. It stays in the paragraph because
                // only the runs between the first and the last are removed.
                trackRuns.Add(tmp[0]);

                //2，文字替代

                //输出的最终结果就是：elment[0]里面，只含有：替代之前的串＋替代之后的串!


                //首先计算需要替代的标记，是从哪一个运行块里面开始的！

                string allText = null;
                int lenAllText = 0;

                int first_text_start = 0;

                int middle_text_len = 0;
                int end_text_len = 0;

                int ntmp = tmp.Count();

                bool should_not_be_changed = false;

                // allText covers the collected runs only, and middle_text_len sums the runs
                // strictly between the first and the last.
                for (int i = 0; i < ntmp; i++)
                {
                    Run r = tmp[i];
                    allText += r.InnerText;
                    if (i > 0 && i < tmp.Count() - 1) middle_text_len += r.InnerText.Length;
                }

                //替代标记字符在tmp开始的位置
                int k = allText.IndexOf(key, 0);
                //标记开始替代字符在tmp[0]里面的长度
                if (tmp.Count() == 1)
                {
                    first_text_start = key.Length;
                }
                else
                {
                    // first_text_start counts the key characters in the first run. Example: runs
                    // "Hi [na", "m", "e]!" and key "[name]" give index 3, all three runs
                    // collected, allText "Hi [name]!", k 3, first_text_start 6 - 3 = 3 and
                    // middle_text_len 1.
                    first_text_start = tmp[0].InnerText.Length - k;
                }


                // Counts the key characters in the last run: 6 - 3 - 1 = 2 in the example.
                end_text_len = (tmp.Count() == 1) ? key.Length : (key.Length - first_text_start - middle_text_len);



                // Both lengths equal the key length only when a single run holds the whole key,
                // and that case takes the simpler path below.
                if (first_text_start == key.Length && end_text_len == key.Length && first_text_start > 0)
                {
                    should_not_be_changed = true;
                }

                //------2 非常规处理
                if (should_not_be_changed == false)
                {
                    //确定  [ELMENT]:FIRST,[N]:MIDDLE,[K]:LAST

                    string lastText = tmp[ntmp - 1].InnerText.Substring(end_text_len, tmp[ntmp - 1].InnerText.Length - end_text_len);
                    // In the example lastText is "!" ("e]!" after its first 2 characters), and
                    // firstText "Hi [name]" becomes "Hi Bob" for the value "Bob". The middle run
                    // "m" is removed, leaving runs "Hi Bob" and "!".
                    string firstText = tmp[0].InnerText.Substring(0, k) + key;


                    // Only Text children are removed, so run properties and other run content
                    // stay.
                    tmp[ntmp - 1].RemoveAllChildren<Text>();
                    tmp[0].RemoveAllChildren<Text>();

                    Text r_text = new Text();
                    r_text.Text = lastText;
                    tmp[ntmp - 1].Append(r_text);

                    Text f_text = new Text();
                    f_text.Text = firstText.Replace(key, value);
                    tmp[0].Append(f_text);

                    for (int j = 0; j < ntmp; j++)
                    {
                        Run r = tmp[j];
                        if (j > 0 && j < tmp.Count() - 1)
                        {
                            paragraph.RemoveChild(r);

                        }
                    }//遍历结束
                }
                else
                {
                    Run run = tmp[0];
                    Text newtext = new Text();
                    // Single-run case: Replace rewrites every occurrence within this run at once.
                    newtext.Text = run.InnerText.Replace(key, value);

                    run.RemoveAllChildren<Text>();
                    run.Append(newtext);
                }
            }//while替代文字结束
            return trackRuns;
        }


        //替代图片处理
        private Boolean ReplaceParagraphTextByImage(Paragraph paragraph, string key, string imagefile)
        {
            // The tag is removed first. A picture is then appended at the end of each run where a
            // removed occurrence began, after any text still left in that run.
            Boolean rBool = false;

            //先替换文本，进行图片处理
            List<Run> list = ReplaceParagraphText(paragraph, key, "");
            if (list != null && list.Count() > 0)
            {
                //进行图片处理
                foreach (Run run in list)
                {
                    InsertAPicture(run, imagefile);
                }
                rBool = true;
            }

            return (rBool);
        }

        //查找[图] 标签段落，专门处理图片插入
        private Boolean ReplaceDocTexstByImages(Dictionary<string, object> kv)
        {
            // Handles keys matching 图 plus at least two characters, e.g. "图.logo", whose string
            // value names an image file, by filling "[图.logo]" in top-level paragraphs. Returns
            // true whenever a tag was removed, even if InsertAPicture then skips a missing file or
            // an unsupported type.
            Boolean rBool = false;

            //先处理图片Images
            foreach (KeyValuePair<string, object> keyValuePair in kv)
            {
                string key = keyValuePair.Key;
                object v_object = keyValuePair.Value;
                if (!string.IsNullOrEmpty(key) && v_object != null)
                {
                    //处理  "图"
                    string sImg = Regex.Match(key, @"^图.(.)+$").Value;
                    if (sImg.Length > 0)
                    {
                        key = "[" + sImg + "]";
                        if (v_object is string)
                        {
                            foreach (Paragraph paragraph in m_Body.Elements<Paragraph>())
                            {
                                Boolean bBool = ReplaceParagraphTextByImage(paragraph, key, (string)v_object);
                                rBool = rBool || bBool;
                            }//foreach

                        }
                    }//if [图.]
                }//if  key value 非空

            }//遍历5K 替代集
            return (rBool);
        }

        /// <summary>
        /// 替代表格内容，替代部分的关键字为部门表格
        /// 处理段落格式但还有一些不足
        /// </summary>
        private Boolean ReplaceMainTablesRowsCellsText(Dictionary<string, object> K_V_Dictionary)
        {
            // Expands each top-level table that carries [表.group.column] tags; tables nested in
            // cells are not visited.
            Boolean rBool = false;
            //替代文档结构中的表格

            foreach (Table table in m_Body.Elements<Table>())
            {
                // A foreach variable cannot be passed by ref, hence the copy.
                Table tableRef = table;
                Boolean bBool = ReCreateTable(ref tableRef, K_V_Dictionary);
                rBool = rBool || bBool;

            }//foreach表格替换结束
            return (rBool);
        }

        //在LOOP里面解释TABLE
        private void ReCreateTableInLoop(Table table, Dictionary<string, object> K_V_Dictionary, string looptag, int indexoftags)
        {
            // Rewrites the table tags in one loop copy so the table becomes a plain row-expansion
            // table for this entry. Take looptag "dept", "dept.列表" holding ["sales", "dev"] and
            // index 1: "[dept.表" is replaced by "[表.dev". That turns "[dept.表.staff.name]" into
            // "[表.dev.staff.name]", which ReCreateTable later fills from the kv entry
            // "表.dev.staff".
            List<string> list;
            string xstring = "";
            if (K_V_Dictionary.ContainsKey(looptag + ".列表"))
            {

                list = (List<string>)K_V_Dictionary[looptag + ".列表"];

                xstring = (list.Count > indexoftags ? list[indexoftags] : "");
            }
            if (K_V_Dictionary.ContainsKey(looptag + ".列表"))
            {
                string gstring2 = null;
                // For a dotted looptag such as "a.dept", only the last segment is swapped, giving
                // "a.dev".
                if (looptag.Contains('.') == true)
                {
                    string[] l_string = looptag.Split('.');
                    for (int i = 0; i < l_string.Count() - 1; i++)
                    {
                        gstring2 = gstring2 + l_string[i] + ".";
                    }
                    gstring2 += xstring;
                }
                else
                {
                    gstring2 = xstring;
                }
                // Skipped when the new name has a list of its own; an index past the end of the
                // list gives an empty name.
                if (K_V_Dictionary.ContainsKey(gstring2 + ".列表") == false)
                {
                    Dictionary<string, string> dStrings = new Dictionary<string, string>();
                    dStrings.Add("[" + looptag + ".表", "[表." + gstring2);
                    ReplaceTableByTexts(table, dStrings, "", "");

                }
            }
        }
        //基于原始模板表格，替代一新表格
        //实现原理：
        //1，在表格最后插DATATABLE.ROWS(N ROWS)行，然后再逐行，逐单元格替代文本内容！
        //NOTE:这里并没有替换表格的最左边的字段内容为组名，比如：基本概况，此处可以做，但无意义，因为后面会再被替HJ. 
        private Boolean ReCreateTable(ref Table table, Dictionary<string, object> K_V_Dictionary)
        {
            // Replaces the row holding [表.group.column] tags with one copy per dictionary in
            // kv[group], each filled from its dictionary, then removes the tag row. The group and
            // row come from the last tagged paragraph found, so one table should use only one
            // group. A table with no tag is left untouched and returns false. The value under the
            // group must be a List<Dictionary<string,string>>, or the cast throws.
            Boolean rBool = false;

            string gstring = null;
            int tagrow = -1;
            List<int> tagcells = new List<int>();
            List<string> listtagcolumns = new List<string>();

            //第一步，先取得表标签信息，主要是标签所在行、列及：组名，字段名及行、列始位置！
            //tagstr   变量 <== "表.表名.字段名" 

            GetTabletagInf(ref table, ref gstring, "", ref tagrow, ref tagcells, ref listtagcolumns);

            //保证容错正确，将标签行位置初始为表的第一行，即第零行！
            if (tagrow < 0) tagrow = 0;

            //行数

            TableRow theOldTalbeLastRow = table.Elements<TableRow>().ElementAt(tagrow);
            // The clone is taken before any filling, so every inserted row starts out with the
            // tags.
            TableRow theNewTableRow = (TableRow)theOldTalbeLastRow.Clone();


            //第二步，按照分析出的表结构信息，准备替代数据
            //分析结果只有两个数据要处理 [表].[组别]  [表].[列.组别], 分别设置好后 优先处理组别，然后在逐一替代[表].[列.组别]


            if (gstring == null) return (false);

            // With no entry for the group, or an empty list, no rows are added, yet the tag row is
            // still removed below.
            if (K_V_Dictionary.ContainsKey(gstring) == true)
            {
                //准备核查数据:NOTE这里组名不可以再带有表，只可以是组名，以便与DataTable绑定
                List<Dictionary<string, string>> D_Strings = null;

                foreach (KeyValuePair<string, object> keyValuePair in K_V_Dictionary)
                {
                    if (keyValuePair.Key == gstring)
                    {
                        D_Strings = (List<Dictionary<string, string>>)keyValuePair.Value;
                        //如果找到的没有，则返回
                        if (D_Strings == null || D_Strings.Count <= 0) break;

                        //未替代一遍
                        foreach (Dictionary<string, string> dStrings in D_Strings)
                        {
                            Dictionary<string, string> DStrings = new Dictionary<string, string>();
                            foreach (KeyValuePair<string, string> pair in dStrings)
                            {
                                // Row keys get the group prefix: {"name": "A"} under "表.staff"
                                // becomes "表.staff.name", which matches "[表.staff.name]".
                                DStrings.Add(gstring + "." + pair.Key, pair.Value);
                            }

                            int i = table.Elements<TableRow>().Count();

                            // Each copy goes just before the tag row, so rows follow list order.
                            // Filling the whole table then touches only rows that still hold tags.
                            // Earlier copies are already filled, and the tag row, which is also
                            // filled on the first pass, is removed at the end. Dictionaries A then
                            // B give rows A, B.
                            theOldTalbeLastRow.InsertBeforeSelf(((TableRow)theNewTableRow.Clone()));
                            int j = table.Elements<TableRow>().Count();

                            Boolean bBool = ReplaceTableByTexts(table, DStrings, "[", "]");
                            rBool = rBool || bBool;
                        }
                        break;
                    }
                }
            }


            theOldTalbeLastRow.Remove();

            return (rBool);
        }

        //根据子标志tagstr,结出表格，核查标签表格的行，组列，及所在列位置！
        //请注意这个标志中，不要带任何的[]标记字符

        private void GetTabletagInf(ref Table table, ref string gstring, string tagstr, ref int tagrow, ref List<int> havetagcells, ref List<string> columnslist)
        {
            // Scans the paragraphs directly inside every cell. For each tagged one it records the
            // group, the row index (the last tagged row wins), each distinct cell index and the
            // column name. With no match, tagrow stays -1 and gstring stays null. The lists are
            // not cleared here, so callers pass fresh ones.
            int rows = 0;

            tagrow = -1;
            gstring = null;

            foreach (TableRow row in table.Elements<TableRow>())
            {
                List<TableCell> list_cell = row.Elements<TableCell>().ToList();

                int ncell = 0;
                foreach (TableCell cell in list_cell)
                {
                    foreach (Paragraph paragraph in cell.Elements<Paragraph>())
                    {
                        string innertext = paragraph.InnerText;
                        string ntag_gstring = null;

                        if (GetGroupNameAndColumn(innertext, tagstr, out ntag_gstring, ref columnslist) == true)
                        {
                            gstring = ntag_gstring;
                            tagrow = rows;  //按最后一个替代标记所在片行位置

                            if (havetagcells.Contains(ncell) == false)
                            {
                                havetagcells.Add(ncell);
                            }
                        }
                    }//cell.结束
                    ncell += 1;
                }//cell.每一行的每一列结束"
                rows += 1;
            }//row。遍历每行结束
        }

        //从一个字符串得到标签组名和列名
        private Boolean GetGroupNameAndColumn(string inputstring, string tagstr, out string groupstring, ref List<string> columnslist)
        {
            // Finds a tag shaped [表.x.y], or [tagstr.表.x.y] when tagstr is given, and splits it on
            // dots. All segments but the last, minus the opening bracket, form the group, and the
            // last segment minus its closing bracket is the column. "[表.a.b.c]" gives group
            // "表.a.b" and column "c".
            Boolean rBool = false;
            string matchResult = null;
            groupstring = null;
            try
            {
                matchResult = (string.IsNullOrEmpty(tagstr)) ? Regex.Match(inputstring, @"\[表\.(.)+\.(.)+\]").Value : Regex.Match(inputstring, @"\[" + tagstr + @"\.表\.(.)+\.(.)+\]").Value;
            }
            catch (System.ArgumentException)
            {
                // If tagstr makes the pattern invalid, the method returns false instead of
                // throwing.
                return (false);
            }


            if (!string.IsNullOrEmpty(matchResult))
            {
                string[] stmp = matchResult.Split('.');
                groupstring = stmp[0].Substring(1, (stmp[0].Length - 1));
                int n1 = (stmp.Count());

                for (int i = 1; i < n1 - 1; i++)
                {
                    groupstring = groupstring + '.' + stmp[i];
                }

                string cstring = stmp[n1 - 1].Substring(0, stmp[n1 - 1].Length - 1);
                columnslist.Add(cstring);
                rBool = true;
            }
            else
            {
                groupstring = null;
                rBool = false;
            }
            return (rBool);
        }
        //保存文件
        private int SaveToNewDocxFile(string fileName)
        {
            // Returns 0 whenever it returns; the failures caught below come back as
            // DocxTemplateException.
            int tag = 0;

            //把最终的结果保存为指定的文件
            OpenXmlPackage pck = null;

            //判断要存的文件名是否可用，只有docx文件格式可用！
            if (string.IsNullOrEmpty(fileName))
            {
                throw new DocxTemplateException("保存结果文件名为空！");
            }

            // Unlike the template checks, this check runs whether or not the file exists; only a
            // .docx name passes.
            FileInfo ptdfileInfo = new FileInfo(fileName);
            string exName = ptdfileInfo.Extension;
            exName = exName.ToLower();
            exName = exName.Substring(1, exName.Length - 1);
            const string okEx = "docx";
            if (string.Equals(exName, okEx) != true)
            {
                throw new DocxTemplateException("最后保存的文件名后缀不是Docx格式！ ");
            }
            try
            {
                // SaveAs writes the document to fileName and returns a package for the new file,
                // which finally closes.
                pck = m_Docx.SaveAs(fileName);
            }
            catch (FileLoadException)
            {
                throw new DocxTemplateException("保存结果文件被其它程序打开了，请先关闭再处理！");
            }
            catch (DirectoryNotFoundException)
            {
                throw new DocxTemplateException("保存结果：路径没有找到！");
            }
            catch (DriveNotFoundException)
            {
                throw new DocxTemplateException("保存结果：没有找到指定的磁盘驱动器！");
            }
            catch (PathTooLongException)
            {
                throw new DocxTemplateException("保存结果：文件名、路径过长！");
            }
            catch (IOException e1)
            {
                throw new DocxTemplateException(e1.Message);
            }
            finally
            {
                if (pck != null)
                {
                    pck.Close();

                }
            }
            return (tag);
        }


        /// <summary>
        /// Expands one loop block per round of its while loop. The elements between "[loopname]"
        /// and "[endloopname]" are copied once per entry of kv["name.列表"] and filled from the
        /// matching dictionary in kv["name"]. The copies go before the block, which is then
        /// removed. Loops nested in each copy are renamed and found in later rounds under their new
        /// names. Returns false only when the body had no block at the start.
        /// </summary>
        private Boolean ReplaceLoopTags(Dictionary<string, object> kv)
        {
            Boolean rBool = false;

            //采集循环段落
            int LoopTagElementsStart, LoopTagElementsEnd;
            List<OpenXmlCompositeElement> LoopTagCompositeElementsList;

            while (true)
            {
                LoopTagElementsStart = 0;
                LoopTagElementsEnd = 0;
                // A fresh list each round, because the previous block's elements were removed.
                LoopTagCompositeElementsList = new List<OpenXmlCompositeElement>();
                List<int> LoopTagColumnsListInTables = new List<int>();

                string tagname = null;
                Boolean bLoop = FindLoopTag(ref LoopTagElementsStart, ref LoopTagElementsEnd, ref LoopTagCompositeElementsList, ref tagname);

                if (bLoop == false) return (rBool);

                string loop_type = tagname;

                List<Dictionary<string, string>> DS = new List<Dictionary<string, string>>();

                // n comes from the name list, not from DS, so kv[name] must hold at least n
                // dictionaries; DS[i] is read for each i below n.
                int n = GetLoopContentCount(loop_type, kv, ref DS);

                // With no names, nothing is copied. The code after the loop then strips the
                // block's first and last elements and keeps the content between them once.
                if (n <= 0) break;


                rBool = bLoop;
                //每个循环依照字典DS的个数依次生成一段
                for (int i = 0; i < n; i++)
                {
                    Dictionary<string, string> ds = DS[i];
                    CreateOneContentNewParagraphsAndTables(loop_type, LoopTagCompositeElementsList, ds, i, kv);
                }

                //schedule:
                //1,re-writeing the loop_n_table and loop_n_paragraph !

                foreach (OpenXmlCompositeElement element in LoopTagCompositeElementsList)
                {
                    // Removes the original block, markers included, leaving only the filled
                    // copies.
                    m_Body.RemoveChild(element);
                }

                //1.a,replace [__loop --> [loop
                tag__loop__loop_tag_to_loopendloop();

            }//while loop 

            // Reached only through the n <= 0 break, while the found block is still in the body.
            rBool = true;
            //删除一头，一尾
            LoopTagCompositeElementsList.Last().Remove();
            LoopTagCompositeElementsList.First().Remove();


            return (rBool);
        }

        /// <summary>
        /// Uncovers the nested loop markers hidden by ChangeLoopTagNameInLoop once every copy of
        /// the outer loop exists. "[__loopdev.team]" becomes "[loopdev.team]", which FindLoopTag
        /// then reads as loop name "dev.team". Only top-level paragraphs are rewritten.
        /// </summary>
        private void tag__loop__loop_tag_to_loopendloop()
        {

            // [1]循环中含有循环的情况，内部循环会被改名为 [__loop.1.2.1
            //需要再循环的目的

            foreach (OpenXmlCompositeElement ele in m_Body.Elements<Paragraph>())
            {
                ReplaceParagraphText((Paragraph)ele, "[__loop", "[loop");
                ReplaceParagraphText((Paragraph)ele, "[__endloop", "[endloop");
            }
        }
        /// <summary>
        /// Renames the tags left in one copy so that copy owns them. With fathertagname "dept" and
        /// entry "dev", "[dept.team.x]" becomes "[dev.team.x]" and an inner "[loopteam]" becomes
        /// "[__loopdev.team]". The "__" form keeps the new text from containing "[loop", which
        /// ReplaceParagraphText would otherwise keep matching. Tables only get the prefix rename.
        /// </summary>
        private void ChangeLoopTagNameInLoop(Dictionary<string, object> kv, string fathertagname, OpenXmlCompositeElement element, int loopindex)
        {
            //对表格段落，都进行循环替换转化
            List<string> l_string = null;

            if (kv.ContainsKey(fathertagname + ".列表"))
            {
                l_string = (List<string>)kv[fathertagname + ".列表"];
            }

            // On the ReplaceLoopTags path the list exists, since a count above zero there requires
            // the same key.
            string new_looptag = l_string[loopindex];

            if (element is Paragraph)	//能循环段落结构
            {
                ReplaceParagraphText((Paragraph)element, "[" + fathertagname + ".", "[" + new_looptag + ".");
                ReplaceParagraphText((Paragraph)element, "[loop", "[__loop" + new_looptag + ".");
                ReplaceParagraphText((Paragraph)element, "[endloop", "[__endloop" + new_looptag + ".");
            }
            else if (element is Table)	//能循环段落结构
            {

                Dictionary<string, string> d_String = new Dictionary<string, string>();
                d_String.Add("[" + fathertagname + ".", "[" + new_looptag + ".");

                ReplaceTableByTexts((Table)element, d_String, "", "");

            }
        }

        //在LOOP里面 一个Paragraph, [!注意这可能是一个列表List]
        private void CreateOneContentNewParagraphsAndTables(string tagname,
            List<OpenXmlCompositeElement> LoopTagCompositeElementsList, Dictionary<string, string> DStrings, int indexoftags, Dictionary<string, object> k_v)
        {

            // Makes one copy of the loop body for entry indexoftags; indexes 1 to Count-2 skip the
            // start and end marker elements. Each clone gets "[tagname.key]" filled from DStrings,
            // then has its section, table and nested loop tags renamed. It then goes before the
            // start marker, so copies for entries 0, 1 and 2 stay in order.
            for (int i = 1; i < LoopTagCompositeElementsList.Count - 1; i++)
            {
                //clone一个带替代内容
                OpenXmlCompositeElement clonedPara = (OpenXmlCompositeElement)LoopTagCompositeElementsList[i].Clone();

                //第一类循环(Paragraphs)
                if (clonedPara is Paragraph)
                {

                    foreach (KeyValuePair<string, string> keyValuePair in DStrings)
                    {
                        string key = keyValuePair.Key;
                        string v_object = keyValuePair.Value;	//全用字符串替代
                        key = "[" + tagname + "." + key + "]";
                        if (string.IsNullOrEmpty(v_object)) v_object = "";

                        ReplaceParagraphText((Paragraph)clonedPara, key, v_object);
                    }
                    //特别要处理其中可能含有的节段
                    ReCreateSectionInLoop((Paragraph)clonedPara, k_v, tagname, indexoftags);
                }
                //第二类（Tables）数据
                else if (clonedPara is Table)
                {
                    //set the Dstings
                    Dictionary<string, string> ds = new Dictionary<string, string>();
                    foreach (KeyValuePair<string, string> keyvalue in DStrings)
                    {
                        string key = keyvalue.Key;
                        string v_object = keyvalue.Value;
                        key = "[" + tagname + "." + key + "]";
                        if (string.IsNullOrEmpty(v_object)) v_object = "";
                        ds.Add(key, v_object);

                    }

                    ReplaceTableByTexts((Table)clonedPara, ds, "", "");
                    // Fields are filled first, so only the remaining "[tagname.表" tags are renamed
                    // here.
                    ReCreateTableInLoop((Table)clonedPara, k_v, tagname, indexoftags);

                }

                //将在循环里面生成段落中含有眩环的loop tag 名称替换掉
                ChangeLoopTagNameInLoop(k_v, tagname, clonedPara, indexoftags);

                //ADD TO Element collection
                LoopTagCompositeElementsList[0].InsertBeforeSelf(clonedPara);

            }
        }

        /// <summary>
        /// Points the section tags in a loop copy at the entry's own data. With tagname "dept" and
        /// entry "dev", "[dept.节段.intro]" becomes "[节段.dev.intro]", which the text pass fills from
        /// a List&lt;string&gt; under "节段.dev.intro". An index past the end of the list gives
        /// "[节段..intro]".
        /// </summary>
        private void ReCreateSectionInLoop(Paragraph paragraph, Dictionary<string, object> k_v, string tagname, int indexoftags)
        {

            List<string> indexString = new List<string>();
            string xstring = "";
            if (k_v.ContainsKey(tagname + ".列表"))
            {
                indexString = (List<string>)k_v[tagname + ".列表"];
                xstring = (indexString.Count > indexoftags ? indexString[indexoftags] : "");
                Dictionary<string, string> dStrings = new Dictionary<string, string>();
                string key = "[" + tagname + ".节段";
                string value = "[节段." + xstring;
                ReplaceParagraphText(paragraph, key, value);
            }
        }

        //确认要循环体中的类型和个数
        private int GetLoopContentCount(string loopType, Dictionary<string, object> kv, ref List<Dictionary<string, string>> list)
        {
            // Fills list from kv[loopType] when that is a List<Dictionary<string,string>>. Returns
            // the number of names under loopType + ".列表", or 0 without that key; a value of
            // another type under that key makes the cast throw.
            object v_object;
            kv.TryGetValue(loopType, out v_object);
            if (v_object != null && v_object is List<Dictionary<string, string>>)
            {
                list = (List<Dictionary<string, string>>)v_object;
            }
            List<string> l_string;

            if (kv.ContainsKey(loopType + ".列表"))
            {
                l_string = (List<string>)kv[loopType + ".列表"];
                return (l_string.Count);
            }
            else
            {
                return (0);
            }
        }

        //取得当前模板段落的所有元素，包括 SungParagrap.Tables，非纯段落处理

        private Boolean FindLoopTag(ref int Elementstart, ref int Elementend, ref List<OpenXmlCompositeElement> LoopTagCompositeElementsList, ref string tagname)
        {


            // Finds the first loop block among the body's top-level elements. Paragraph text
            // accumulates across elements, so markers are matched against all text read so far.
            // The element whose text brings in "[loopname]" opens the block, and the first element
            // after which "[endloopname]" is present closes it. Tables in between are collected
            // but add no text. Without both markers, the method returns false with -1 positions
            // and an empty list.
            Elementstart = 0;
            Elementend = 0;

            Boolean bStart = false, bEnd = false;
            string bankMarksText = null;

            //清空元素个数
            LoopTagCompositeElementsList.Clear();


            List<OpenXmlCompositeElement> oldlist = m_Body.Elements<OpenXmlCompositeElement>().ToList();


            //首先读取所有模板的段落和元素

            List<OpenXmlCompositeElement> current_list = m_Body.Elements<OpenXmlCompositeElement>().ToList();
            foreach (OpenXmlCompositeElement element in current_list)
            {
                if (element is Paragraph)
                {
                    bankMarksText += element.InnerText;
                }
                if (!(string.IsNullOrEmpty(bankMarksText)))
                {
                    string tag = Regex.Match(bankMarksText, @"\[loop(.)+\]").Value;
                    if (tag.Length > 0 && bStart != true)
                    {
                        bStart = true;
                        Elementstart = oldlist.IndexOf(element);
                        // The first match runs to the last "]" read so far, so the name is cut
                        // again at the first "]": "[loopdept]" gives "dept".
                        tagname = Regex.Match(tag, @"^\[loop([^\]]+)\]").Groups[1].Value;
                    }
                    tag = Regex.Match(bankMarksText, @"\[endloop" + tagname + @"\]").Value;
                    if (tag.Length > 0 & bStart == true)
                    {
                        bEnd = true;
                        Elementend = oldlist.IndexOf(element);
                    }

                    //从开始段落到 [loop tag] 增加段落
                    if (bStart == true)
                    {
                        LoopTagCompositeElementsList.Add(element);
                    }

                    if (bStart == true && bEnd == true)
                    {
                        break;
                    }
                } //if空串处理结束

            }//遍历段落结束

            if ((bStart & bEnd) == false)
            {
                Elementstart = -1;
                Elementend = -1;
                LoopTagCompositeElementsList.Clear();
                return (false);
            }
            return (true);
        }

        //生成图片插入 

        void InsertAPicture(Run run, string fileName)
        {
            //获得文件的类型

            FileInfo fileInfo = new FileInfo(fileName);
            // Jpeg is only a starting value: each supported extension sets the type, and any other
            // extension returns before a part is added. A missing file also returns, leaving the
            // tag already removed.
            ImagePartType parttype = ImagePartType.Jpeg;

            if (fileInfo.Exists == false) return;

            //Find the filename extension.
            string exName = fileInfo.Extension;

            // Lowercased without its dot, so "photo.PNG" selects Png.
            switch (exName.ToLower().Substring(1, exName.Length - 1))
            {
                case "bmp":
                    parttype = ImagePartType.Bmp;
                    break;

                case "gif":
                    parttype = ImagePartType.Gif;
                    break;

                case "png":
                    parttype = ImagePartType.Png;
                    break;

                case "tiff":
                case "tif":
                    parttype = ImagePartType.Tiff;
                    break;

                case "icon":
                case "ico":
                    parttype = ImagePartType.Icon;
                    break;

                case "pcx":
                    parttype = ImagePartType.Pcx;
                    break;

                case "jpg":
                case "jpeg":
                    parttype = ImagePartType.Jpeg;
                    break;

                case "emf":
                    parttype = ImagePartType.Emf;
                    break;

                case "wmf":
                    parttype = ImagePartType.Wmf;
                    break;

                default:
                    return;

            }//switch

            //Add a picture part to an existing document main part.
            MainDocumentPart mainPart = m_Docx.MainDocumentPart;
            // The image bytes go into a new part of the main document, and that part's
            // relationship id is what the drawing's Embed points to.
            ImagePart imagePart = mainPart.AddImagePart(parttype);

            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                imagePart.FeedData(stream);
            }

            //Add the picture to a Run (Insert text into Run)
            AddImageToRun(run, mainPart.GetIdOfPart(imagePart), fileName);
        }

        //x,y 为长宽，不大于纸张尺寸
        private void AddImageToRun(Run run, string relationshipId, string fileName)
        {

            //计算合适的长宽
            System.Drawing.Image img = System.Drawing.Image.FromFile(fileName);

            // Extent values are in EMUs. Each pixel dimension is scaled by 9525, so a 200 x 100
            // image gives Cx 1,905,000 and Cy 952,500.
            int weight = img.Width * 9525;
            int height = img.Height * 9525;
            // Disposed right away, because only the dimensions are used.
            img.Dispose();
            //逻辑根目录Styles

            // Define the reference of the image.
            var element =
                 new Drawing(
                     new DocumentFormat.OpenXml.Drawing.Wordprocessing.Inline(
                         new DocumentFormat.OpenXml.Drawing.Wordprocessing.Extent() { Cx = (long)weight, Cy = (long)height },
                         new DocumentFormat.OpenXml.Drawing.Wordprocessing.EffectExtent()
                         {
                             LeftEdge = 0L,
                             TopEdge = 0L,
                             RightEdge = 0L,
                             BottomEdge = 0L
                         },
                         new DocumentFormat.OpenXml.Drawing.Wordprocessing.DocProperties()
                         {
                             Id = (UInt32Value)1U,
                             Name = "Picture 1"
                         },
                         new DocumentFormat.OpenXml.Drawing.Wordprocessing.NonVisualGraphicFrameDrawingProperties(
                             new DocumentFormat.OpenXml.Drawing.GraphicFrameLocks() { NoChangeAspect = true }),
                         new DocumentFormat.OpenXml.Drawing.Graphic(
                             new DocumentFormat.OpenXml.Drawing.GraphicData(
                                 new DocumentFormat.OpenXml.Drawing.Pictures.Picture(
                                     new DocumentFormat.OpenXml.Drawing.Pictures.NonVisualPictureProperties(
                                         new DocumentFormat.OpenXml.Drawing.Pictures.NonVisualDrawingProperties()
                                         {
                                             Id = (UInt32Value)0U,
                                             Name = "New Bitmap Image.jpg"
                                         },
                                         new DocumentFormat.OpenXml.Drawing.Pictures.NonVisualPictureDrawingProperties()),
                                    new DocumentFormat.OpenXml.Drawing.Pictures.BlipFill(
                                         new DocumentFormat.OpenXml.Drawing.Blip(
                                             new DocumentFormat.OpenXml.Drawing.BlipExtensionList(
                                                 new DocumentFormat.OpenXml.Drawing.BlipExtension()
                                                 {
                                                     Uri =
                                                       "{28A0092B-C50C-407E-A947-70E740481C1C}"
                                                 })
                                         )
                                         {
                                             Embed = relationshipId,
                                             CompressionState =
                                             DocumentFormat.OpenXml.Drawing.BlipCompressionValues.Print
                                         },
                                         new DocumentFormat.OpenXml.Drawing.Stretch(
                                             new DocumentFormat.OpenXml.Drawing.FillRectangle())),
                                    new DocumentFormat.OpenXml.Drawing.Pictures.ShapeProperties(
                                        new DocumentFormat.OpenXml.Drawing.Transform2D(
                                           new DocumentFormat.OpenXml.Drawing.Offset() { X = 0L, Y = 0L },
                                           new DocumentFormat.OpenXml.Drawing.Extents()
                                           {
                                               Cx = (long)weight,
                                               Cy = (long)height
                                           }),
                                      new DocumentFormat.OpenXml.Drawing.PresetGeometry(
                                          new DocumentFormat.OpenXml.Drawing.AdjustValueList()
                                      ) { Preset = DocumentFormat.OpenXml.Drawing.ShapeTypeValues.Rectangle }))
                             )
                             { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" })
                     )
                     {
                         DistanceFromTop = (UInt32Value)0U,
                         DistanceFromBottom = (UInt32Value)0U,
                         DistanceFromLeft = (UInt32Value)0U,
                         DistanceFromRight = (UInt32Value)0U,
                         EditId = "50D07946"
                     });

            // Append the reference to body, the element should be in a Run.
            run.Append(element);
        }
    }


}
