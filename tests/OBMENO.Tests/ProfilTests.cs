/*
 * Tests saving, loading, deleting, exporting and importing base and rover profiles through CL_Base
 * and CL_Rover. Each test runs with a new empty folder under the temp path as its working
 * directory. SetUp creates that folder and TearDown deletes it, so anything the classes write
 * relative to the working directory starts from nothing and is removed afterwards.
 */
using System;
using System.IO;
using NUnit.Framework;
using obmeno.Global.Classes;

namespace OBMENO.Tests
{
    /// <summary>Basis- und Rover-Profile (obmeno.Machine) in einem leeren Arbeitsverzeichnis.</summary>
    [TestFixture]
    public class ProfilTests
    {
        private string m_Alt, m_Temp;

        [SetUp]
        public void Vorher()
        {
            m_Alt = Environment.CurrentDirectory;
            m_Temp = Path.Combine(Path.GetTempPath(), "obmeno-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_Temp);
            Environment.CurrentDirectory = m_Temp;
        }

        [TearDown]
        public void Nachher()
        {
            // The previous working directory is restored before the recursive delete, so the
            // process no longer sits in the folder being removed.
            Environment.CurrentDirectory = m_Alt;
            Directory.Delete(m_Temp, true);
        }

        private static CL_Base Basis(string _Name)
        {
            CL_Base _b = new CL_Base().NewBase();
            _b.Name = _Name;
            _b.APC = 0.123;
            _b.Connection = new Cl_Connection(Cl_Connection.ConnectionMode.ConnTcp, "127.0.0.1", 28001);
            return _b;
        }

        [Test]
        public void Basis_Speichern_Laden_Loeschen()
        {
            Assert.That(Basis("B1").Save(), Is.True);
            CL_Base _l = new CL_Base();
            _l.Load("B1");
            Assert.That(_l.Name, Is.EqualTo("B1"));
            Assert.That(_l.APC, Is.EqualTo(0.123));
            Assert.That(_l.Connection.ConnectionData.ipAddress, Is.EqualTo("127.0.0.1"));
            Assert.That(_l.Connection.ConnectionData.ipPort, Is.EqualTo(28001));

            _l.Delete();
            Assert.That(_l.Exist("B1"), Is.False);
            // Loading a deleted or unknown profile is expected not to throw.
            Assert.DoesNotThrow(() => _l.Load("B1"), "gelöschte Basis laden");
        }

        [Test]
        public void Basis_Export_Import_unter_neuem_Namen()
        {
            CL_Base _b = Basis("B2");
            _b.Save();
            string _Pfad = _b.Path;
            // Export writes Basis_ plus the given name plus .zip into the folder, and it must
            // leave the profile's own name and path unchanged.
            Assert.That(_b.Export(m_Temp, "B2x"), Is.True);
            Assert.That(_b.Name + " " + _b.Path, Is.EqualTo("B2 " + _Pfad), "Export ändert das Profil nicht");
            string _Zip = Path.Combine(m_Temp, "Basis_B2x.zip");
            Assert.That(File.Exists(_Zip), Is.True);

            // Importing under Basis_B3 yields a profile loadable as B3, while importing under the
            // existing name B2 must fail.
            Assert.That(new CL_Base().Import(_Zip, "Basis_B3"), Is.True);
            CL_Base _l = new CL_Base();
            _l.Load("B3");
            Assert.That(_l.Name, Is.EqualTo("B3"));
            Assert.That(_l.APC, Is.EqualTo(0.123));
            Assert.That(new CL_Base().Import(_Zip, "B2"), Is.False, "Name existiert schon");
            _b.Delete();
            Assert.That(_b.Exist("B2"), Is.False);
        }

        [Test]
        public void Rover_Speichern_Laden_und_Import_nur_mit_Kennung()
        {
            CL_Rover _r = new CL_Rover().NewRover();
            _r.Name = "R1";
            _r.APC = 0.2;
            _r.Connection = new Cl_Connection(Cl_Connection.ConnectionMode.ConnSerial, "COM4", 115200, true);
            Assert.That(_r.Save(), Is.True);
            CL_Rover _l = new CL_Rover();
            _l.Load("R1");
            Assert.That(_l.APC, Is.EqualTo(0.2));
            Assert.That(_l.Connection.ConnectionData.comPort, Is.EqualTo("COM4"));
            Assert.That(_l.Connection.ConnectionData.corrDataService, Is.True);
            Assert.DoesNotThrow(() => new CL_Rover().Load("R9"), "fehlender Rover");
            // A simulator connection with an empty address and port 0 still keeps the correction
            // data flag, checked through connMode and corrDataService.
            Cl_Connection_Data _Sim = new Cl_Connection(Cl_Connection.ConnectionMode.Simulator, string.Empty, 0, true).ConnectionData;
            Assert.That(_Sim.connMode + " " + _Sim.corrDataService, Is.EqualTo("Simulator True"));

            string _Pfad = _l.Path;
            Assert.That(_l.Export(m_Temp, "R1"), Is.True);
            Assert.That(_l.Path, Is.EqualTo(_Pfad), "Export ändert das Profil nicht");
            string _Falsch = Path.Combine(m_Temp, "R1.zip");
            // Renaming the export from Rover_R1.zip to R1.zip makes Import return false, so an
            // archive without the Rover_ prefix in its file name is not accepted.
            File.Move(Path.Combine(m_Temp, "Rover_R1.zip"), _Falsch);
            Assert.That(new CL_Rover().Import(_Falsch, "R2"), Is.False);
        }
    }
}
