/*
 * Declares the operations a base object offers: creating, loading and saving by name, cloning,
 * existence check, deleting, and zip import and export.
 */
using System;

namespace obmeno.Global.Classes
{
    public interface I_CL_Base
    {
        CL_Base NewBase();
        void Load(String _Name);
        bool Save();


        CL_Base Clone();


        bool Exist(String _Name);
        void Delete();

        bool Import(String _ZIPPath, String _Name);
        bool Export(String _ZIPPath, String _ExportName);

    }
}
