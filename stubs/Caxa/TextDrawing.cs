// Stand-in for the CAD system's COM libraries: a drawing or process card is plain UTF-8 text,
// "name=value" a line (a drawing's first line is "version=N"), so that a signed file can be read.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CaxaInfolib
{
    internal class TextDrawing
    {
        private readonly List<string> names = new List<string>();
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private List<string> header = new List<string>();

        internal static int ReadVersion(string path)
        {
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                if (line.StartsWith("version="))
                {
                    return int.Parse(line.Substring(8));
                }
            }
            return 0;
        }

        // The header is the template's fields where one is given, else every field of the file.
        internal bool Open(string path, List<string> template)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            names.Clear();
            values.Clear();
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && !line.StartsWith("version="))
                {
                    Put(line.Substring(0, eq), line.Substring(eq + 1));
                }
            }
            header = new List<string>(template ?? names);
            foreach (string name in header)
            {
                if (!values.ContainsKey(name))
                {
                    Put(name, "");
                }
            }
            return true;
        }

        private void Put(string name, string value)
        {
            if (!values.ContainsKey(name))
            {
                names.Add(name);
            }
            values[name] = value;
        }

        internal void GetHeader(out int count, out string info)
        {
            count = header.Count;
            info = string.Join(";", header);
        }

        internal bool Set(string field, string value)
        {
            if (!header.Contains(field))
            {
                return false;
            }
            values[field] = value;
            return true;
        }

        internal bool SetImage(string picture, string field)
        {
            return File.Exists(picture) && Set(field, "image:" + picture);
        }

        internal bool Save(string path, params string[] before)
        {
            List<string> lines = new List<string>(before);
            foreach (string name in names)
            {
                lines.Add(name + "=" + values[name]);
            }
            File.WriteAllLines(path, lines, new UTF8Encoding(false));
            return true;
        }
    }
}
