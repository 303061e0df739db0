// Stand-in for the CAD system's COM library DraftInfolib: only the members that src/ calls.
using System.Runtime.InteropServices;

namespace DraftInfolib
{
    [ComImport, Guid("F6C480C1-AAC4-4070-B18D-33056361C9A9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICxDraftInfo
    {
        void SetAssignShapeFile(bool assign);
    }

    [ComImport, Guid("F6C480C1-AAC4-4070-B18D-33056361C9A9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), CoClass(typeof(CxDraftInfoClass))]
    public interface CxDraftInfo : ICxDraftInfo { }

    [ComImport, Guid("7FE9D3E5-14D1-448E-8973-52B98CB0FDB4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICxDwgInfo { }

    [ComImport, Guid("7FE9D3E5-14D1-448E-8973-52B98CB0FDB4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), CoClass(typeof(CxDwgInfoClass))]
    public interface CxDwgInfo : ICxDwgInfo { }

    [Guid("686A154A-16AA-4D61-A3F5-DA2CCFA2DB3A"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class CxDraftInfoClass : CxDraftInfo
    {
        private bool assignShapeFile;

        public void SetAssignShapeFile(bool assign) { assignShapeFile = assign; }
    }

    [Guid("F0D279AB-48AF-4ECC-883E-79245527A7B8"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class CxDwgInfoClass : CxDwgInfo, CaxaInfolib.ICxDwgInfo
    {
        public void GetFileVersion(string fileName, out CaxaInfolib.CX_DWG_VER version)
        {
            version = (CaxaInfolib.CX_DWG_VER)CaxaInfolib.TextDrawing.ReadVersion(fileName);
        }
    }
}
