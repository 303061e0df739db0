// Stand-in for the CAD system's COM library CaxaCappInfolib: only the members that src/ calls. A
// process card is text of TextDrawing.cs, one "field,page=value" line a cell.
using System.IO;
using System.Runtime.InteropServices;
using CaxaInfolib;

namespace CaxaCappInfolib
{
    [ComImport, Guid("DBF4EBDC-5922-47D7-B6AB-F7766DC85639"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICAPPInfo { }

    [ComImport, Guid("DBF4EBDC-5922-47D7-B6AB-F7766DC85639"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), CoClass(typeof(CAPPInfoClass))]
    public interface CAPPInfo : ICAPPInfo { }

    [ComImport, Guid("FDAEF18E-07B7-430F-BC7C-16D042C4C814"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICAPPXmlInfo
    {
        void OpenFile(string fileName, string password);
        bool WriteTxtInfoToCard(string table, string fieldAndValue, int page);
        bool WriteImgToCard(string picture, string table, string field, int page, int style, int keepRatio);
        void CloseFile();
    }

    [Guid("D6613311-C10A-4EBF-A614-3E386BFE9824"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class CAPPInfoClass : CAPPInfo, ICAPPXmlInfo
    {
        private readonly TextDrawing card = new TextDrawing();
        private string path;

        public void OpenFile(string fileName, string password)
        {
            if (!card.Open(fileName, null))
            {
                throw new FileNotFoundException("card not found", fileName);
            }
            path = fileName;
        }

        // fieldAndValue is "field^value".
        public bool WriteTxtInfoToCard(string table, string fieldAndValue, int page)
        {
            int mark = fieldAndValue.IndexOf('^');
            return mark > 0 && card.Set(fieldAndValue.Substring(0, mark) + "," + page, fieldAndValue.Substring(mark + 1));
        }

        public bool WriteImgToCard(string picture, string table, string field, int page, int style, int keepRatio)
        {
            return card.SetImage(picture, field + "," + page);
        }

        public void CloseFile() { card.Save(path); }
    }
}
