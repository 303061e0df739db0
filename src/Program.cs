/*
 * Signs a drawing or process file named on the command line by writing signature text or images,
 * plus dates, into it through COM components, using entries read from an XML file. Main rebuilds
 * the file path from the arguments and derives two names from its base name: an XML file under
 * SignXml and a marker file under SignMark. Only when that marker is absent does it load the XML
 * entries with GetXmlInfo. It then chooses EBSignFile, CXPSignFile or DWGSignFile by the file's
 * extension and hands that method the entry list. Each step writes to a shared log through
 * logwrite, whose folder Main sets before the first call.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CaxaInfolib;
using DraftInfolib;
using System.Runtime.InteropServices.ComTypes;
using CaxaCappInfolib;
using System.IO;
using System.Windows.Forms;

namespace websign
{
    static class Program
    {
        /// <summary>
        /// Holds one signature entry from the XML, every value kept as the string that was read.
        /// GetXmlInfo builds one per item element, and the signing methods read the location,
        /// content, font, picture, date and format values from it.
        /// </summary>
        private class ObjectInfo
        {
            private string SIGDOC_NAME_S;
            private string SIGDOC_NAMELOCATION_S;
            private string SIGDOC_NAMECONTENT_S;
            private string SIGDOC_NAMEFONT_S;
            private string SIGDOC_PICFILEID_S;
            private string SIGDOC_PICSTYLE_S;
            private string SIGDOC_TIMELOCATION_S;
            private string SIGDOC_CREATIONDATE_S;
            private string SIGDOC_FMT_S;

              public string SIGDOC_NAME
            {
                get { return SIGDOC_NAME_S; }
                set { SIGDOC_NAME_S = value; }
            }

              public string SIGDOC_NAMELOCATION
              {
                  get { return SIGDOC_NAMELOCATION_S; }
                  set { SIGDOC_NAMELOCATION_S = value; }

              }

              public string SIGDOC_NAMECONTENT
              {
                  get { return SIGDOC_NAMECONTENT_S; }
                  set { SIGDOC_NAMECONTENT_S = value; }
              }

              public string SIGDOC_NAMEFONT
              {
                  get
                  {
                     return SIGDOC_NAMEFONT_S; 
                  }
                  set { SIGDOC_NAMEFONT_S = value; }
              }

              public string SIGDOC_PICFILEID
              {
                  get { return SIGDOC_PICFILEID_S; }
                  set { SIGDOC_PICFILEID_S = value; }
              }

              public string SIGDOC_PICSTYLE
              {
                  get 
                  {
                      return SIGDOC_PICSTYLE_S; 
                  }
                  set { SIGDOC_PICSTYLE_S = value; }
              }

              public string SIGDOC_TIMELOCATION
              {
                  get 
                  {
                      return SIGDOC_TIMELOCATION_S; 
                  }
                  set { SIGDOC_TIMELOCATION_S = value; }
              }

              public string SIGDOC_CREATIONDATE
              {
                  get { return SIGDOC_CREATIONDATE_S; }
                  set { SIGDOC_CREATIONDATE_S = value; }
              }

              public string SIGDOC_FMT
              {
                  get
                  {
                      return SIGDOC_FMT_S;
                  }
                  set { SIGDOC_FMT_S = value; }
              }
            /// <summary>
            /// Stores the arguments through the property setters in the order they are listed.
            /// GetXmlInfo passes the item's m_id as sigdoc_name and always passes an empty picture
            /// style.
            /// </summary>
            public ObjectInfo(string sigdoc_name,string sigdoc_namelocation,string sigdoc_namecontent,
                string sigdoc_namefont,string sigdoc_picfileid,string sigdoc_picstyle,string sigdoc_timelocation,
                string sigdoc_creationdate,string sigdoc_fmt)
	        {
                SIGDOC_NAME=sigdoc_name;
                SIGDOC_NAMELOCATION=sigdoc_namelocation;
                SIGDOC_NAMECONTENT=sigdoc_namecontent;
                SIGDOC_NAMEFONT=sigdoc_namefont;
                SIGDOC_PICFILEID=sigdoc_picfileid;
                SIGDOC_PICSTYLE=sigdoc_picstyle;
                SIGDOC_TIMELOCATION=sigdoc_timelocation;
                SIGDOC_CREATIONDATE=sigdoc_creationdate;
                SIGDOC_FMT=sigdoc_fmt;
	        }
        }

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            //定义输入参数
            string fileName = "";

            try
            {
                // With no arguments the debugging window Form1 is opened, and the tool exits when it
                // is closed, before the log directory exists, so nothing is logged.
                if (args.Length == 0)
                {
                    Application.Run(new Form1(args));
                    return;
                }
                // The remaining arguments are joined with a space, rebuilding a path that was split
                // at its spaces, so args "a" and "b.exb" give "a b.exb".
                fileName = args[0];
                for (int i = 1; i < args.Length; i++)
                {
                    fileName = fileName + " " + args[i];
                }
            }
            catch
            {

            }

             bool rename1 = false;
             bool rename2 = false;

             // GetFileName drops the folder and GetFileNameWithoutExtension drops the extension,
             // so a path ending in part.exb gives the XML name part.xml.
             string fileNameShort = Path.GetFileName(fileName);
             string XMLname = Path.GetFileNameWithoutExtension(fileNameShort) + ".xml";
            //获取文件类型
            string file_Extension = System.IO.Path.GetExtension(fileName);

            //加载日志
            logDir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log");
            // The log folder has to exist before the first logwrite call, because File.AppendText
            // does not create missing directories.
            if (!System.IO.Directory.Exists(logDir))
            {
                System.IO.Directory.CreateDirectory(logDir);
            }


            //记录服务器信息，主要是打印签章服务器地址，对调试和方便查错即其重要
            string SrvPath = AppDomain.CurrentDomain.BaseDirectory;
            // The program's base directory is logged first. It is also the root for the SignMark
            // and SignXml folders below.
            logwrite(SrvPath);

            logwrite(fileName);
            //工作状态记录目录
            string pathMark = Path.Combine(SrvPath, "SignMark");
            // SignMark holds one marker file per input name, and a marker that exists makes the
            // run skip signing altogether.
            if (!System.IO.Directory.Exists(pathMark))
            {
                System.IO.Directory.CreateDirectory(pathMark);
            }
            logwrite("1");

            //标识文件
            string markName = XMLname.Split('.')[0];
            // Split('.')[0] keeps only the text before the first dot. For part.v2.exb the XML name
            // is part.v2.xml but the marker is part.txt, so inputs that share that prefix share
            // one marker.
            string markFile = Path.Combine(pathMark, markName + ".txt");

            //XML目录
            string pathxmlb1 = Path.Combine(SrvPath, "SignXml", XMLname);
            // The XML is looked up by name in SignXml under the base directory, not in the folder
            // of the input file.
            logwrite("XMLPath" + pathxmlb1);


            //判断文件是否已经签章：
            if (!System.IO.File.Exists(markFile))
            {
                //XML文件信息集合
                List<ObjectInfo> listinfo = GetXmlInfo(pathxmlb1);

                //签章方法
                if (file_Extension.Contains(".exb"))
                {
                    // Contains is case-sensitive and matches part of the extension. An input
                    // ending in .EXB matches no branch and is left untouched with nothing logged,
                    // while an extension that merely begins with .exb still takes this branch.
                    logwrite("exb");
                    EBSignFile(fileName, listinfo);
               }
                else if (file_Extension.Contains(".cxp"))
                {
                    logwrite("cxp");
                    CXPSignFile(fileName, listinfo);
                      
               }
                else if (file_Extension.Contains(".dwg"))
                {
                    DWGSignFile(fileName, listinfo);
                }
                // 生成标识文件
                if ((rename1 == true) && (rename2 == true))
                {
                    // The earlier test only checks whether the marker file exists. The line
                    // written into it is never read by this code.
                    FileStream fs = new FileStream(markFile, FileMode.Create, FileAccess.Write);//可写模式创建或打开
                    StreamWriter sw = new StreamWriter(fs);
                    //开始写入
                    sw.WriteLine("一行字");
                    //清空缓冲区
                    sw.Close();
                    //关闭流
                    fs.Close();
                }



            }
        }

        /// <summary>
        /// Reads each item element under the Items root that has an m_id attribute into an
        /// ObjectInfo, in document order. It returns null, not an empty list, when the XML file is
        /// missing; the signing methods then throw at their foreach, and their catch blocks log the
        /// error. XmlDocument.Load throws on malformed XML, and neither this method nor Main
        /// catches that exception.
        /// </summary>
        private static List<ObjectInfo> GetXmlInfo(string XMLPath)
        {
            if (!System.IO.File.Exists(XMLPath))
            {
                return null;
            }
            List<ObjectInfo> infolist = new List<ObjectInfo>();
            XmlDocument doc = new XmlDocument();
            doc.Load(XMLPath);

            // The path is relative to the document node, so the root element must be named Items.
            // Items that lack m_id are skipped.
            XmlNodeList nodelist = doc.SelectNodes("Items/item[@m_id]");   //item[@m_id]
            if (nodelist != null)
            {
                foreach (XmlNode node in nodelist)//每一个item
                {
                    // The attribute indexer yields null for an absent attribute, so an item
                    // missing any attribute read here throws NullReferenceException.
                    string id = node.Attributes["m_id"].Value;
                    string name_location = node.Attributes["m_Namelocation"].Value;
                    string name_content = node.Attributes["m_SignContent"].Value;
                    string name_font = node.Attributes["m_Font"].Value;
                    string pic_id = node.Attributes["m_PictureFileID"].Value;
                    string pic_style = "";
                    // Attribute names, including m_Tamelocation, must match the XML exactly,
                    // because lookups are case-sensitive.
                    string timeloc = node.Attributes["m_Tamelocation"].Value;
                    string timecontent = node.Attributes["m_Creationdate"].Value;
                    // Only the text before the first space is kept, so a value written as a date,
                    // a space and a time keeps just the date. A value with no spaces is kept
                    // whole.
                    string[] timeconts = timecontent.Split(' ');
                    if (timeconts.Length > 0)
                    {
                        timecontent = timeconts[0];
                    }
                    // The signing methods parse m_format with Convert.ToInt32, so it must hold an
                    // integer.
                    string fmt = node.Attributes["m_format"].Value;
                    infolist.Add(new ObjectInfo(id,name_location, name_content, name_font,
                                                   pic_id, pic_style, timeloc, timecontent, fmt));
                }
            }
            return infolist;
        }


        /// <summary>
        /// Opens an EXB file through a COM object created from its class ID, writes each entry into
        /// the title block, and saves over the same path. Returns false when the file is missing or
        /// fails to open. Otherwise it returns the result of SaveAsExbFile, or, if an exception is
        /// logged, whatever rvFlag last held. A non-numeric format or a null entry list throws
        /// inside the loop, so the file is left unsaved.
        /// </summary>
        private static bool EBSignFile(string fileName, List<ObjectInfo> objs)
        {
            bool rvFlag = false;

            try
            {
                // 获取EXB对象
                CaxaInfolib.IEBInfo iebInfo = null;

                // Creating an instance from a GetTypeFromCLSID type requires that COM class to be
                // registered on the machine; otherwise the call throws and the catch logs the
                // message.
                iebInfo = (CaxaInfolib.IEBInfo)Activator.CreateInstance(
                Type.GetTypeFromCLSID(new Guid("4C6BD10E-95D7-41BC-8803-C0AEF08A6F24")));

                string exbFileName = fileName;

              
                string statMessage = string.Empty;
                CaxaInfolib.ICxDraftInfo tempInfo;

                // 如果文件存在，签字
                if (System.IO.File.Exists(exbFileName))
                {
                    // When OpenFile reports failure, the method returns false at once and writes
                    // nothing.
                    rvFlag = iebInfo.OpenFile(exbFileName);
                    logwrite("是否打开文件:" + rvFlag.ToString());
                    if (!rvFlag)
                    {
                        return rvFlag;
                    }

                        CaxaInfolib.CX_EXB_VER cVer;
                        iebInfo.GetType();
                        // The same COM object is cast to ICxDraftInfo to reach GetFileVersion. The
                        // version read here decides the save format further down.
                        tempInfo = (CaxaInfolib.ICxDraftInfo)iebInfo;
                        tempInfo.GetFileVersion(exbFileName, out cVer);
                        CaxaInfolib.EXB_VER crtFileVer = (CaxaInfolib.EXB_VER)cVer;
                        // Files whose version is below EXB_4 are saved back as EXB_2009 rather
                        // than in their own version.
                        if (crtFileVer < CaxaInfolib.EXB_VER.EXB_4)
                        {
                            crtFileVer = CaxaInfolib.EXB_VER.EXB_2009;
                        }

                        // 获取视图属性
                        int iCount = 0;
                        string headerInfo = string.Empty;
                        // headerInfo receives the title block content as a single string. splitLoc
                        // searches it to choose between alternative cell names.
                        iebInfo.GetHeaderInfo(out iCount, out headerInfo);

                            logwrite("headercount: " + iCount.ToString());
                            logwrite("headerinfo: " + headerInfo);

                            //遍历所有N条签章信息，找到本条记录，提取出考贝图片和签章信息修改，无法保证顺序
                            foreach (ObjectInfo o in objs)
                            {
                                // Locations may list alternatives separated by '|', and splitLoc
                                // picks whichever appears in this file's header.
                                string SIGDOC_NAMELOCATION = splitLoc(o.SIGDOC_NAMELOCATION, headerInfo); //签名位置
                                logwrite("nameLoc: " + SIGDOC_NAMELOCATION);
                                string SIGDOC_TIMELOCATION = splitLoc(o.SIGDOC_TIMELOCATION, headerInfo); //时间位置
                                logwrite("timeLoc: " + SIGDOC_TIMELOCATION);
                                string SIGDOC_CREATIONDATE = o.SIGDOC_CREATIONDATE;                     //日期
                                string SIGDOC_PICFILEID = o.SIGDOC_PICFILEID;                           //图片名称 PIC

                                // Format 2 places the entry's picture at the name location. Any
                                // other integer writes the entry's text there instead.
                                int sigFmt = System.Convert.ToInt32(o.SIGDOC_FMT);  //签章格式
                                if (sigFmt == 2)
                                {
                                    iebInfo.SetImageOnHeader(SIGDOC_PICFILEID, SIGDOC_NAMELOCATION, 0, true);
                                }
                                else
                                {
                                    //找并修改
                                    string SIGDOC_NAMEFONT = o.SIGDOC_NAMEFONT;
                                    string SIGDOC_NAMECONTENT = o.SIGDOC_NAMECONTENT;                       //签章内容
                                    // The doubled braces produce literal braces. Font F and
                                    // content X give {\fF|b0|i0;\f^F|b0|i0;X}, with the same font
                                    // name in both slots.
                                    statMessage = string.Format("{{\\f{0}|b0|i0;\\f^{1}|b0|i0;{2}}}", SIGDOC_NAMEFONT, SIGDOC_NAMEFONT, SIGDOC_NAMECONTENT);
                                    iebInfo.SetSimplexHeaderInfo(SIGDOC_NAMELOCATION, statMessage);
                                }
                                // The date is written for every entry, whatever its format. rvFlag
                                // is overwritten each time, so the log line below reflects only
                                // this date write.
                                rvFlag = iebInfo.SetSimplexHeaderInfo(SIGDOC_TIMELOCATION, SIGDOC_CREATIONDATE);


                                logwrite("是否签名进去:" + rvFlag.ToString());
                            }

                            //保存
                            logwrite("循环出来");
                            logwrite("exb_path: " + exbFileName);
                            logwrite("exbVer: " + crtFileVer);
                            // The file is overwritten in place, in the version chosen above, and
                            // this result becomes the method's return value.
                            rvFlag = iebInfo.SaveAsExbFile(exbFileName, crtFileVer);
                            logwrite("保存成功  hr :" + rvFlag.ToString());
                }
            }
            catch (Exception e)
            {
                logwrite("错误:" + e.Message);
            }

            return rvFlag;
        }

        /// <summary>
        /// Returns Loc unchanged when it contains no '|', without checking the header. Otherwise it
        /// returns the first alternative that occurs anywhere in headerinfo, or an empty string
        /// when none does. For Loc A|B and a header that contains only B, the result is B. A null
        /// Loc throws.
        /// </summary>
        private static string splitLoc(string Loc, string headerinfo)
        {
            string rsl = string.Empty;
            string[] temp = Loc.Split('|');
            if (temp.Length > 1)
            {
                for (int i = 0; i < temp.Length; i++)
                {
                    // Matching is by substring, so a short alternative can match inside longer
                    // header text. When several alternatives match, their order in Loc decides
                    // which one wins.
                    if (headerinfo.Contains(temp[i]))
                    {
                        rsl = temp[i];
                        break;
                    }
                }
            }
            else
            {
                rsl = Loc;
            }
            return rsl;
        }

        //执行签章操作bigin
        private static bool CXPSignFile(string fileName, List<ObjectInfo> objs)
        {
            // Writes each entry into cards of a CXP process file through a COM object created from
            // its class ID, then calls CloseFile; no separate save call is made here. Locations
            // are written as a name and an integer card index separated by a comma. Returns the
            // result of the last card write, or false when the file is missing.
            bool rvFlag = false;

            try
            {
                // The numbered log lines show how far setup got when a later step throws.
                logwrite("1");
                CaxaCappInfolib.ICAPPXmlInfo icappInfo = null;
                CaxaCappInfolib.ICAPPInfo icResult = (CaxaCappInfolib.CAPPInfo)Activator.CreateInstance(
                Type.GetTypeFromCLSID(new Guid("D6613311-C10A-4EBF-A614-3E386BFE9824")));
                logwrite("2");
                icappInfo = (CaxaCappInfolib.ICAPPXmlInfo)icResult;
                string cxpFileName = fileName;

                logwrite("3");

                // 如果文件存在，签字
                if (System.IO.File.Exists(cxpFileName))
                {
                    logwrite("4");
                    icappInfo.OpenFile(cxpFileName, "");

                    //遍历所有N条签章信息，提取出考贝图片和签章信息修改
                    foreach (ObjectInfo o in objs)
                    {
                        int sigFmt = System.Convert.ToInt32(o.SIGDOC_FMT);  //签章格式
                        string SIGDOC_NAMELOCATION = o.SIGDOC_NAMELOCATION;                     //签章位置
                        // A name location such as Cell,2 splits into the cell name Cell and card
                        // index 2. Entries with no comma are skipped without error.
                        string[] arry = SIGDOC_NAMELOCATION.Split(',');
                        logwrite("s1.Length: " + arry.Length.ToString());
                        if(arry.Length<2)
                        {
                            continue;
                        }
                        string nameLoc = arry[0];
                        logwrite("nameLoc: " + nameLoc);
                        // A non-integer index makes Convert.ToInt32 throw. The catch then logs it,
                        // the remaining entries are not written, and CloseFile is not reached.
                        int index1 = Convert.ToInt32(arry[1]);
                        logwrite("index1: " + index1);

                        string SIGDOC_CREATIONDATE = o.SIGDOC_CREATIONDATE;                     //日期
                        string SIGDOC_PICFILEID = o.SIGDOC_PICFILEID;                           //图片名称 PIC
                        logwrite("pic: " + SIGDOC_PICFILEID);

                        string SIGDOC_TIMELOCATION = o.SIGDOC_TIMELOCATION;     //时间位置
                        logwrite("timeLoc: " + SIGDOC_TIMELOCATION);
                        // The time location gets no length check, so one without a comma throws at
                        // timeA[1], with the same outcome as a bad index.
                        string[] timeA = SIGDOC_TIMELOCATION.Split(',');
                    
                        // Card text is written as cell name, '^', value. A time location of Date,3
                        // with date D gives Date^D, written to card 3.
                        string timeStr = timeA[0]+"^"+ SIGDOC_CREATIONDATE;
                        int index2 = Convert.ToInt32(timeA[1]);
                      
                        // 加章时有两种情况
                        if (sigFmt == 2)
                        {
                            // Format 2 writes the picture into the named cell of card index1; the
                            // other arguments are passed as fixed values.
                            rvFlag = icappInfo.WriteImgToCard(SIGDOC_PICFILEID, "", nameLoc, index1, 0, 1);
                            logwrite("2  hr: " + rvFlag);
                        }
                        else
                        {
                            //找并修改
                            string SIGDOC_NAMECONTENT = o.SIGDOC_NAMECONTENT;                       //签章内容
                         
                            string content = nameLoc+"^"+SIGDOC_NAMECONTENT;

                            rvFlag = icappInfo.WriteTxtInfoToCard("", content, index1);
                           

                        }
                        // The date is written for every entry that was not skipped, and its result
                        // overwrites rvFlag, so the method returns the last date write.
                        rvFlag = icappInfo.WriteTxtInfoToCard("", timeStr, index2);//日期
                        logwrite("final  hr: " + rvFlag);
                    }
                    // CloseFile runs once, after all entries have been written.
                    icappInfo.CloseFile();
                }
                
            }
            catch (Exception e)
            {
                logwrite("错误:" + e.Message);
            }

            return rvFlag;
        }
        //执行签章操作end***********************



        //执行签章操作bigin
        private static bool DWGSignFile(string fileName, List<ObjectInfo> objs)
        {
            // Opens a DWG or DXF file through a COM object created from its class ID, loads a
            // block template file from the program folder, writes each entry into the title block,
            // and saves in the file's own version. Returns false when the file is missing or fails
            // to open; otherwise it returns the save result. Unlike EBSignFile, it passes
            // locations to the header calls as they are, without choosing among '|' alternatives.
            bool rvFlag = false;
            string dwgpath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            // The template path is built by string concatenation, not Path.Combine, so it relies
            // on ApplicationBase ending with a directory separator.
            string tmplpath = "SignatureTemplate.txt";
            try
            {
            //即weblib里面的各个函数工具
            CaxaInfolib.IDWGInfo dwgInfo = null;
            dwgInfo = (CaxaInfolib.DWGInfo)Activator.CreateInstance(
            Type.GetTypeFromCLSID(new Guid("AB128D6C-D4A8-4289-A1B5-E4A3EE22754B")));

            string dwgFileName = fileName;
            bool result = false;
            // 如果文件存在，签字
            if (System.IO.File.Exists(dwgFileName))
            {
                DraftInfolib.CxDraftInfo iDraftInfo = (DraftInfolib.CxDraftInfo)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("686A154A-16AA-4D61-A3F5-DA2CCFA2DB3A")));
                iDraftInfo.SetAssignShapeFile(false);

                // 设置标题块模板文件为绝对路径，为可执行文件路径+模板文件名称
                dwgInfo.SetBlockTmplFile(dwgpath + tmplpath);

                // 向DWG/DXF文件中增加签章信息
                    // 打开DWG文件
                    result = dwgInfo.OpenFile(dwgFileName);
                    logwrite("打开文件："+result.ToString());
                    // When OpenFile reports failure, the method returns false before anything is
                    // written.
                    if (!result)
                    {
                        return rvFlag;
                    }

                    dwgInfo.GetType();
                    CaxaInfolib.ICxDwgInfo icxDwgInfo = null;
                    icxDwgInfo = (CaxaInfolib.ICxDwgInfo)dwgInfo;
                    CaxaInfolib.CX_DWG_VER dwgVersion;
                    dwgInfo.GetType();
                    // The version read here is passed unchanged to SaveAsDwgDxfFile, so the file
                    // keeps its format version.
                    icxDwgInfo.GetFileVersion(dwgFileName, out dwgVersion);//获取文件版本

                    // 获取视图属性
                    int iCount = 0;
                    string headerInfo = string.Empty;
                    // In this method the header info is only logged; it plays no part in choosing
                    // locations.
                    dwgInfo.GetHeaderInfo(out iCount, out headerInfo);
                    logwrite("infoCount:" + iCount.ToString());
                    logwrite("infoHeader: " + headerInfo);
                        string statMessage = string.Empty;

                        //遍历所有N条签章信息，提取出考贝图片和签章信息修改
                        foreach (ObjectInfo o in objs)//每次循环提取举例XML文档中一组签字信息
                        {
                            string SIGDOC_NAMELOCATION = o.SIGDOC_NAMELOCATION;                     //签章位置
                            string SIGDOC_TIMELOCATION = o.SIGDOC_TIMELOCATION;     //时间位置
                            string SIGDOC_CREATIONDATE = o.SIGDOC_CREATIONDATE;                     //日期
                            // For a date D, the string written is {\W0.5^0.5;D}.
                            SIGDOC_CREATIONDATE = "{\\W0.5^0.5;" + SIGDOC_CREATIONDATE + "}";		//日期增加调整该与签字调齐

                            // A non-numeric format throws FormatException here. The catch logs it
                            // and the file is not saved.
                            int sigFmt = System.Convert.ToInt32(o.SIGDOC_FMT);  //签章格式

                            // 加章时有两种情况
                            if (sigFmt == 2)
                            {
                                string SIGDOC_PICFILEID = o.SIGDOC_PICFILEID;                           //图片名称 PIC
                                dwgInfo.SetImageOnHeader(SIGDOC_PICFILEID, SIGDOC_NAMELOCATION, 0, true);

                            }
                            else
                            {
                                //找并修改
                                string SIGDOC_NAMEFONT = o.SIGDOC_NAMEFONT;
                                string SIGDOC_NAMECONTENT = o.SIGDOC_NAMECONTENT;                       //签章内容

                                // The text is built exactly as in EBSignFile: font F and content X
                                // give {\fF|b0|i0;\f^F|b0|i0;X}.
                                statMessage = string.Format("{{\\f{0}|b0|i0;\\f^{1}|b0|i0;{2}}}", SIGDOC_NAMEFONT, SIGDOC_NAMEFONT, SIGDOC_NAMECONTENT);
                                dwgInfo.SetSimplexHeaderInfo(SIGDOC_NAMELOCATION, statMessage);




                            }
                            // The date is written for every entry, after the name or picture, and
                            // the result of this call is not kept.
                            dwgInfo.SetSimplexHeaderInfo(SIGDOC_TIMELOCATION, SIGDOC_CREATIONDATE);

                        }

                        // 保存DWG/DXF文件
                        rvFlag = dwgInfo.SaveAsDwgDxfFile(dwgFileName, dwgVersion, false, false, false);

                    //打印保存结果
                        logwrite(rvFlag.ToString());
            }
            }
            catch (Exception e)
            {
                logwrite("错误:" + e.Message);
            }
            return rvFlag;
        }
        //执行签章操作end***********************


        private static string logDir;
        /// <summary>
        /// Appends one line, stamped with the time of day only as HH:mm:ss:message, to signLog.txt
        /// in logDir. The file is opened and closed on each call, so every line is on disk before
        /// the next step runs. logDir is set by Main, so a call made before that point passes null
        /// to Path.Combine, which throws.
        /// </summary>
        public static void logwrite(string msg)
        {
            StreamWriter sw = File.AppendText(System.IO.Path.Combine(logDir, "signLog.txt"));
            sw.WriteLine(DateTime.Now.ToString("HH:mm:ss") + ":" + msg);
            sw.Close();
        }
    }

}
