/*
 * Declares the rover operations CL_Rover implements: create, load and save by name, clone,
 * existence check, delete, and zip import and export.
 */
using System;

namespace obmeno.Global.Classes
{
    public interface I_CL_Rover
    {
        CL_Rover NewRover();
        void Load(String _Name);
        bool Save();


        CL_Rover Clone();


        bool Exist(String _Name);
        void Delete();

        bool Import(String _ZIPPath, String _Name);
        bool Export(String _ZIPPath, String _ExportName);

    }
}
