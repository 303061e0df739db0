/*
 * Runs the built program under mono against text drawings in a throwaway folder and reads the
 * result back as name/value pairs. The constructor stages the program and three companion files.
 * Each test writes a drawing, builds items with Item, runs Sign and checks Fields of the rewritten
 * file. Dispose deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace WebSign.Tests
{
    // Each test signs a drawing with the README's command, `mono WebSign.exe <drawing>`, in a
    // folder of its own that holds the built program and SignXml/<name>.xml.
    public class CommandLineTests : IDisposable
    {
        private readonly string app = NewFolder();
        private readonly string pic;

        public CommandLineTests()
        {
            // File.Copy throws if a file is missing from the test output folder, so a build that
            // does not place these files there fails every test.
            foreach (string file in new[] { "WebSign.exe", "Caxa.dll", "libole32.so", "SignatureTemplate.txt" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(app, file));
            }
            Directory.CreateDirectory(Path.Combine(app, "SignXml"));
            // Its content is never read: the stubs only check that the file exists and store its
            // path.
            pic = Path.Combine(app, "sig.png");
            File.WriteAllText(pic, "picture");
        }

        public void Dispose() { Directory.Delete(app, true); }

        internal static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "websign-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Values go into single-quoted attributes unescaped, so none may contain a quote, &lt; or
        /// &amp;; m_id is always 1.
        /// </summary>
        internal static string Item(string location, string font, string content, string picture, string dateLocation, string date, int format)
        {
            return $"<item m_id='1' m_Namelocation='{location}' m_SignContent='{content}' m_Font='{font}' m_PictureFileID='{picture}' m_Tamelocation='{dateLocation}' m_Creationdate='{date}' m_format='{format}'/>";
        }

        internal static Dictionary<string, string> Fields(string drawing)
        {
            // Each line is split at its first '=' only, so a value may hold '=' and the version
            // line becomes the key version. A duplicate name makes ToDictionary throw.
            return File.ReadAllLines(drawing).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1]);
        }

        private string Drawing(string name, string text)
        {
            string path = Path.Combine(app, name);
            File.WriteAllText(path, text);
            return path;
        }

        private void Sign(string xmlName, string items, params string[] args)
        {
            File.WriteAllText(Path.Combine(app, "SignXml", xmlName), "<Items>" + items + "</Items>");
            // Only the exe path is quoted, so an argument holding a space reaches the program as
            // two arguments.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(app, "WebSign.exe") + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                WorkingDirectory = app,
            };
            // Lets the dynamic loader find the libole32.so copied into app.
            start.EnvironmentVariables["LD_LIBRARY_PATH"] = app;
            using (Process run = Process.Start(start))
            {
                Assert.True(run.WaitForExit(60000));
                // A nonzero exit fails the test even on runs meant to leave the drawing unsigned.
                Assert.Equal(0, run.ExitCode);
            }
        }

        [Fact]
        public void ExbTextPictureAndDatesAreSignedAndAnOldVersionIsSavedAs2009()
        {
            string exb = Drawing("part.exb", "version=2\n设计=\n设计日期=\n审核B=\n审核日期=\n");
            // Format 1 is expected to drop the time after the date. The second location lists 审核A
            // and 审核B separated by |, and the picture is expected in 审核B, the only one of them the
            // drawing has.
            Sign("part.xml", Item("设计", "宋体", "张三", "", "设计日期", "2026-12-13 10:00:00", 1)
                + Item("审核A|审核B", "", "", pic, "审核日期", "2026-12-14", 2), exb);

            Dictionary<string, string> fields = Fields(exb);
            // Text comes back in braces with the font named twice, the second time after ^, before
            // the content.
            Assert.Equal(@"{\f宋体|b0|i0;\f^宋体|b0|i0;张三}", fields["设计"]);
            Assert.Equal("2026-12-13", fields["设计日期"]);
            Assert.Equal("image:" + pic, fields["审核B"]);
            Assert.Equal("2026-12-14", fields["审核日期"]);
            // Version 2 comes back as 9, the stub's number for EXB_2009.
            Assert.Equal("9", fields["version"]);
            Assert.Contains("保存成功  hr :True", File.ReadAllText(Path.Combine(app, "log", "signLog.txt")));
        }

        [Fact]
        public void ExbPathSplitAtItsSpaceIsJoinedAgain()
        {
            Directory.CreateDirectory(Path.Combine(app, "my drawings"));
            string exb = Drawing("my drawings/a.exb", "version=5\n设计=\n设计日期=\n");
            // The path is passed in two pieces split at its space, which the program must join
            // again.
            Sign("a.xml", Item("设计", "宋体", "张三", "", "设计日期", "2026-12-13", 1), Path.Combine(app, "my"), "drawings/a.exb");

            Assert.Equal("2026-12-13", Fields(exb)["设计日期"]);
        }

        [Fact]
        public void CxpTextAndPictureCellsAreSignedWithTheirDates()
        {
            string cxp = Drawing("card.cxp", "编制,1=\n编制日期,1=\n审核,2=\n审核日期,2=\n");
            Sign("card.xml", Item("编制,1", "", "李四", "", "编制日期,1", "2026-12-13 08:00", 1)
                + Item("审核,2", "", "", pic, "审核日期,2", "2026-12-15", 2), cxp);

            Dictionary<string, string> fields = Fields(cxp);
            // A card's text cell holds the bare content, with no font block.
            Assert.Equal("李四", fields["编制,1"]);
            Assert.Equal("2026-12-13", fields["编制日期,1"]);
            Assert.Equal("image:" + pic, fields["审核,2"]);
            Assert.Equal("2026-12-15", fields["审核日期,2"]);
        }

        [Fact]
        public void DwgIsSignedThroughTheShippedTemplateAndKeepsItsVersion()
        {
            string dwg = Drawing("d.dwg", "version=2007\n设计=\n设计日期=\n批准=\n批准日期=\n图号=A-1\n");
            Sign("d.xml", Item("设计", "仿宋", "王五", "", "设计日期", "2026-12-13 10:00", 0)
                + Item("批准", "", "", pic, "批准日期", "2026-12-16", 2), dwg);

            Dictionary<string, string> fields = Fields(dwg);
            // Every DWG date is wrapped in the same block, whatever the item's format (0 here, 2
            // below).
            Assert.Equal(@"{\f仿宋|b0|i0;\f^仿宋|b0|i0;王五}", fields["设计"]);
            Assert.Equal(@"{\W0.5^0.5;2026-12-13}", fields["设计日期"]);
            Assert.Equal("image:" + pic, fields["批准"]);
            Assert.Equal(@"{\W0.5^0.5;2026-12-16}", fields["批准日期"]);
            // 图号, which no item names, keeps its value.
            Assert.Equal("A-1", fields["图号"]);
            Assert.Equal("2007", fields["version"]);

            // Without its SignXml file the drawing is left as it was, and the error is logged.
            string unsigned = Drawing("e.dwg", "version=2007\n设计=\n");
            // This rewrites d.xml with no items, but e.dwg would need an e.xml, which is never
            // written.
            Sign("d.xml", "", unsigned);
            Assert.Equal("version=2007\n设计=\n", File.ReadAllText(unsigned));
            Assert.Contains("错误:", File.ReadAllText(Path.Combine(app, "log", "signLog.txt")));
        }

        [Fact]
        public void ADrawingWithASignMarkIsLeftAlone()
        {
            string text = "version=5\n设计=\n设计日期=\n";
            string exb = Drawing("done.exb", text);
            Directory.CreateDirectory(Path.Combine(app, "SignMark"));
            // The mark is an empty file named after the drawing without its extension.
            File.WriteAllText(Path.Combine(app, "SignMark", "done.txt"), "");
            Sign("done.xml", Item("设计", "宋体", "张三", "", "设计日期", "2026-12-13", 1), exb);

            Assert.Equal(text, File.ReadAllText(exb));
        }
    }
}
