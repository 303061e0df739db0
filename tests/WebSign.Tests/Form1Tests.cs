/*
 * Drives the debugging window's non-public handlers in-process by reflection. Each test runs
 * inside a new temp folder made the current directory, so fixed paths land there. Dispose restores
 * the directory before deleting the folder. Call invokes a named static or instance method.
 * ClosingForms lets code that opens windows run to its end and reports what they showed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using websign;
using Xunit;
using static WebSign.Tests.CommandLineTests;

namespace WebSign.Tests
{
    // Form1, the debugging window, driven in-process as its buttons and Main drive it. Its fixed
    // Windows paths such as c:\s.cxp are, under Mono, files of that literal name in the current folder.
    public class Form1Tests : IDisposable
    {
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        private readonly string dir = NewFolder();
        /// <summary>
        /// Read in the field initializer, which runs before the constructor body changes the
        /// directory.
        /// </summary>
        private readonly string before = Environment.CurrentDirectory;

        public Form1Tests() { Environment.CurrentDirectory = dir; }

        public void Dispose()
        {
            Environment.CurrentDirectory = before;
            Directory.Delete(dir, true);
        }

        private static object Call(object target, string method, params object[] args)
        {
            // A missing name gives null and then a NullReferenceException; errors inside the
            // method arrive wrapped in TargetInvocationException.
            return typeof(Form1).GetMethod(method, Hidden).Invoke(target, args);
        }

        // Runs action while a timer closes every form it opens, and gives the text that each form
        // held (for a message box, its message).
        private static List<string> ClosingForms(Action action)
        {
            List<string> seen = new List<string>();
            // A Windows Forms timer ticks only while a message loop runs, as it does under a modal
            // box or an open window.
            Timer timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                // ToList takes a snapshot, since closing a form removes it from OpenForms during
                // the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    seen.Add(form.GetType().Name + ":" + string.Join("\n", form.GetType().GetFields(Hidden)
                        .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(form))));
                    form.Close();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return seen;
        }

        [Fact]
        public void ExbButtonSignsWithTheXmlBesideTheDrawingAndLogsThere()
        {
            string exb = Path.Combine(dir, "part.exb");
            File.WriteAllText(exb, "version=5\n设计=\n设计日期=\n");
            File.WriteAllText(exb + ".xml", "<Items>" + Item("设计", "黑体", "赵六", "", "设计日期", "2026-12-13", 1) + "</Items>");

            // logDir is static and stays set after the test; here it puts signLog.txt in the
            // drawing's folder.
            Form1.logDir = Path.GetDirectoryName(exb);
            Call(null, "EBSignFile", exb, Call(null, "GetXmlInfo", exb + ".xml"));

            Dictionary<string, string> fields = Fields(exb);
            Assert.Equal(@"{\f黑体|b0|i0;\f^黑体|b0|i0;赵六}", fields["设计"]);
            Assert.Equal("2026-12-13", fields["设计日期"]);
            // Version 5 stays 5, while other tests see versions 2 and 3 raised to 9.
            Assert.Equal("5", fields["version"]);
            Assert.Contains("是否签名进去:True", File.ReadAllText(Path.Combine(dir, "signLog.txt")));
        }

        [Fact]
        public void EbSigntestEmptiesTheDesignFieldAndSavesAnOldVersionAs2009()
        {
            string exb = Path.Combine(dir, "old.exb");
            File.WriteAllText(exb, "version=3\n设计=张三\n");
            using (Form1 form = new Form1(new string[0]))
            {
                form.ebSigntest(exb);
            }
            // The stub saves the version line first, then the fields in their file order.
            Assert.Equal("version=9\n设计=\n", File.ReadAllText(exb));
        }

        [Fact]
        public void CxpButtonWritesItsFixedTextAndPicture()
        {
            // Both fixed files must exist, since the stub's SetImage refuses a picture file that
            // is missing.
            File.WriteAllText(@"c:\s.cxp", "审核,1=\n审核日期,1=\n");
            File.WriteAllText(@"c:\ca.jpg", "picture");
            using (Form1 form = new Form1(new string[0]))
            {
                Call(form, "capp_Click", form, EventArgs.Empty);
            }
            Assert.Equal("审核,1=image:c:\\ca.jpg\n审核日期,1=呜啦啦啦\n", File.ReadAllText(@"c:\s.cxp"));
        }

        [Fact]
        public void CadButtonSignsSixFieldsIntoANewFileAndReportsTheTextWrite()
        {
            File.WriteAllText(@"D:\aaaa\SR1103.dwg", "version=2004\n设计=\n设计日期=\n");
            // The shipped template is copied to the fixed template path beside the fixed drawing
            // path.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SignatureTemplate.txt"), @"D:\aaaa\BlockTemplateFile.txt");
            File.WriteAllText(@"c:\0.bmp", "picture");
            List<string> shown;
            using (Form1 form = new Form1(new string[0]))
            {
                shown = ClosingForms(() => Call(form, "cad_Click", form, EventArgs.Empty));
            }

            // The result goes to another fixed name. Fields the source lacks exist there because
            // the DWG stub adds every template field on open.
            Dictionary<string, string> fields = Fields(@"c:\test13.dwg");
            foreach (string field in new[] { "设计", "审核", "会签", "批准", "标审" })
            {
                Assert.Equal(@"image:c:\0.bmp", fields[field]);
                Assert.Equal("10-23", fields[field + "日期"]);
            }
            Assert.Equal("2010", fields["version"]);
            // The expected newline may also come from ClosingForms joining two string fields.
            Assert.Contains(shown, text => text.Contains("hr打开文件:True\nhr1文字签名:True"));
        }

        [Fact]
        public void MainWithNoArgumentOpensTheWindow()
        {
            MethodInfo main = typeof(Form1).Assembly.GetType("websign.Program").GetMethod("Main", Hidden);
            // Main must return once the timer closes its window, or this test never finishes.
            List<string> shown = ClosingForms(() => main.Invoke(null, new object[] { new string[0] }));
            Assert.Contains(shown, text => text.StartsWith("Form1:"));
        }
    }
}
