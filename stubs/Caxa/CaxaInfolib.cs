// Stand-in for the CAD system's COM library CaxaInfolib: only the members that src/ calls, shaped
// as an interop assembly, working on the text drawings of TextDrawing.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace CaxaInfolib
{
    public enum CX_EXB_VER { EXB_4 = 4, EXB_2009 = 9 }

    public enum EXB_VER { EXB_4 = 4, EXB_2009 = 9 }

    public enum CX_DWG_VER { DWGDXF_VER_2010 = 2010 }

    [ComImport, Guid("79117BDC-7442-4184-972C-0F41FF99CD53"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEBInfo
    {
        bool OpenFile(string fileName);
        void GetHeaderInfo(out int count, out string headerInfo);
        void SetImageOnHeader(string picture, string field, int style, bool keepRatio);
        bool SetSimplexHeaderInfo(string field, string value);
        bool SaveAsExbFile(string fileName, EXB_VER version);
    }

    [ComImport, Guid("79117BDC-7442-4184-972C-0F41FF99CD53"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), CoClass(typeof(EBInfoClass))]
    public interface EBInfo : IEBInfo { }

    [ComImport, Guid("B0B038C3-C63F-4BAE-9E63-8255C48ADF95"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICxDraftInfo
    {
        void GetFileVersion(string fileName, out CX_EXB_VER version);
    }

    [ComImport, Guid("500BA8CD-B4B1-426C-B5CE-F2B062FD5D94"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDWGInfo
    {
        void SetBlockTmplFile(string fileName);
        bool OpenFile(string fileName);
        void GetHeaderInfo(out int count, out string headerInfo);
        void SetImageOnHeader(string picture, string field, int style, bool keepRatio);
        bool SetSimplexHeaderInfo(string field, string value);
        bool SaveAsDwgDxfFile(string fileName, CX_DWG_VER version, bool dxf, bool binary, bool compress);
    }

    [ComImport, Guid("500BA8CD-B4B1-426C-B5CE-F2B062FD5D94"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), CoClass(typeof(DWGInfoClass))]
    public interface DWGInfo : IDWGInfo { }

    [ComImport, Guid("C3664CAE-9424-4160-B8E8-9CD6B273FE4A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICxDwgInfo
    {
        void GetFileVersion(string fileName, out CX_DWG_VER version);
    }

    [Guid("4C6BD10E-95D7-41BC-8803-C0AEF08A6F24"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class EBInfoClass : EBInfo, ICxDraftInfo
    {
        private readonly TextDrawing drawing = new TextDrawing();

        public bool OpenFile(string fileName) { return drawing.Open(fileName, null); }
        public void GetHeaderInfo(out int count, out string headerInfo) { drawing.GetHeader(out count, out headerInfo); }
        public void SetImageOnHeader(string picture, string field, int style, bool keepRatio) { drawing.SetImage(picture, field); }
        public bool SetSimplexHeaderInfo(string field, string value) { return drawing.Set(field, value); }
        public bool SaveAsExbFile(string fileName, EXB_VER version) { return drawing.Save(fileName, "version=" + (int)version); }
        public void GetFileVersion(string fileName, out CX_EXB_VER version) { version = (CX_EXB_VER)TextDrawing.ReadVersion(fileName); }
    }

    [Guid("AB128D6C-D4A8-4289-A1B5-E4A3EE22754B"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class DWGInfoClass : DWGInfo, ICxDwgInfo
    {
        private readonly TextDrawing drawing = new TextDrawing();
        private List<string> template;

        // The block template names one title-block field a line; a missing file throws.
        public void SetBlockTmplFile(string fileName)
        {
            template = new List<string>();
            foreach (string line in File.ReadAllLines(fileName, Encoding.UTF8))
            {
                if (line.Trim().Length > 0)
                {
                    template.Add(line.Trim());
                }
            }
        }

        public bool OpenFile(string fileName) { return drawing.Open(fileName, template); }
        public void GetHeaderInfo(out int count, out string headerInfo) { drawing.GetHeader(out count, out headerInfo); }
        public void SetImageOnHeader(string picture, string field, int style, bool keepRatio) { drawing.SetImage(picture, field); }
        public bool SetSimplexHeaderInfo(string field, string value) { return drawing.Set(field, value); }
        public bool SaveAsDwgDxfFile(string fileName, CX_DWG_VER version, bool dxf, bool binary, bool compress) { return drawing.Save(fileName, "version=" + (int)version); }
        public void GetFileVersion(string fileName, out CX_DWG_VER version) { version = (CX_DWG_VER)TextDrawing.ReadVersion(fileName); }
    }

    /// <summary>
    /// What Windows' COM registry does for the stand-in: libole32.so (ole32.c) calls Create with a
    /// CLSID and gets the IUnknown of a new object of the class whose [Guid] it is, or zero.
    /// </summary>
    public static class ComRegistry
    {
        public static IntPtr Create(string clsid)
        {
            Guid wanted = new Guid(clsid);
            foreach (Type type in typeof(ComRegistry).Assembly.GetTypes())
            {
                if (type.IsClass && type.IsDefined(typeof(GuidAttribute), false) && type.GUID == wanted)
                {
                    return Marshal.GetIUnknownForObject(Activator.CreateInstance(type));
                }
            }
            return IntPtr.Zero;
        }
    }
}
