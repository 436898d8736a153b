/*
 * Builds, on each call, a fresh list of receiver commands for every step of configuring a GNSS
 * receiver over a serial link. Each entry pairs the text to send with a pause in `WaitTime` and,
 * for some entries, an expected reply in `Antwort` and a tag in `EBefehl` that marks which reply
 * carries a value the caller should read. `Einstellungen_Receiver` and `Einstellungen_Basis` pick
 * a builder from the receiver data's type or maker. The Septentrio builders wrap radio-modem
 * commands between GPIO level and port-routing commands. The position builders turn coordinates
 * into invariant-looking decimal text before embedding them.
 */
using System;
using System.Collections.Generic;
using Basis_Datenstrukturen;

namespace obmeno.Receiver.Konfig
{
    //Befehlsliste für alle elektronisch steuerbaren Funktionen
    static class CL_ReceiverBefehle_SP80_V2
    {
        //Alle Daten die vom Receiver geholt werden sollen
        public static List<ToSendBefehl>  Receiver_All()
        {
            // A new list is built per call, so a caller may reorder or trim its copy without
            // affecting later calls.
            List<ToSendBefehl> _Send_List = new List<ToSendBefehl>();

            //Grunddaten holen
            _Send_List.Add(new ToSendBefehl { Befehl = "$PASHQ,RID\r\n", WaitTime = 0 });

            //Interface
            _Send_List.Add(new ToSendBefehl { Befehl = "$PASHQ,RDP,PAR,D\r\n", WaitTime = 0 });
            // These queries all use `WaitTime` 0 and set no `Antwort`, so nothing in these entries
            // says which reply belongs to which query.
            _Send_List.Add(new ToSendBefehl { Befehl = "$PASHQ,RDP,CHT,D\r\n", WaitTime = 0 });
            _Send_List.Add(new ToSendBefehl { Befehl = "$PASHQ,NTR\r\n", WaitTime = 0 });
            _Send_List.Add(new ToSendBefehl { Befehl = "$PASHQ,MDM\r\n", WaitTime = 0 });
            _Send_List.Add(new ToSendBefehl { Befehl = "$PASHQ,BLN\r\n", WaitTime = 0 });
            _Send_List.Add(new ToSendBefehl { Befehl = "$PASHQ,BLN\r\n", WaitTime = 0 });
            // This is the only entry in this list that lacks the `$PASHQ` prefix; `Receiver_Typ`
            // sends the same text.
            _Send_List.Add(new ToSendBefehl { Befehl = "$getReceiverInterface\r\n", WaitTime = 0 }); 

            return _Send_List;
        }

        //Nur Daten die vom Receiver geholt werden sollen
        public static List<ToSendBefehl> Receiver_Typ()
        {
            // This list holds the same two queries that also open and close `Receiver_All`, in
            // reverse order: the interface query comes first here.
            List<ToSendBefehl> _Send_List = new List<ToSendBefehl>();

            _Send_List.Add(new ToSendBefehl { Befehl = "$getReceiverInterface\r\n", WaitTime = 0 });
            _Send_List.Add(new ToSendBefehl { Befehl = "$PASHQ,RID\r\n", WaitTime = 0 });

            return _Send_List;
        }

        //Basis Grundeinstellung Basis Pos holen, Funkkanal und Radioprotokoll bestimmen Point7
        public static List<ToSendBefehl> Einstellungen_Receiver(CL_Receiver_Data.Receiver_Data _Receiver_Daten)
        {
            // Two receiver types map to each builder. Any other `Receivertyp` value falls to
            // `default` and yields an empty list, so the caller gets nothing to send rather than
            // an exception.
            switch (_Receiver_Daten.Receivertyp)
            {
                case eReceiverType.SP_80:
                case eReceiverType.SP_60:
                    return Einstellungen_Receiver_Spectra();
                case eReceiverType.RenviVex_V1:
                case eReceiverType.MiraQLX_3G:
                    return Einstellungen_Receiver_Septentrio();
                default:
                    return new List<ToSendBefehl>();
            }
        }

        private static List<ToSendBefehl> Einstellungen_Receiver_Spectra()
        { 
            // The returned list holds a single bare line break with no wait and no expected reply.
            List<ToSendBefehl> _Send_List = new List<ToSendBefehl>();

           _Send_List.Add(new ToSendBefehl { Befehl = "\r\n", WaitTime = 0, });

            return _Send_List;
        }

        private static List<ToSendBefehl> Einstellungen_Receiver_Septentrio()
        {
            // The command order here matters. First the GPIO levels are set to GP1 high and
            // GP2/GP3 low, and COM2/COM3 are routed to DC1/DC2. Then the radio is queried, and
            // finally GPIO and routing are switched through a second state and back. Every
            // `Antwort` in the GPIO/`sdio` entries is an echo of the command, then the receiver's
            // confirmation line, then a `COM3>` prompt.
            List<ToSendBefehl> _Send_List = new List<ToSendBefehl>();

            _Send_List.Add(new ToSendBefehl { Befehl = "sgpf, GP1, Output, none, LevelHigh\r\n", WaitTime = 100,
                                                   Antwort = "$R: sgpf, GP1, Output, none, LevelHigh\r\n  GPIOFunctionality, GP1, Output, none, LevelHigh\r\nCOM3>",
                                                   EBefehl = eBefehl.None
                                                 });

            _Send_List.Add(new ToSendBefehl { Befehl = "sgpf, GP2, Output, none, LevelLow\r\n", WaitTime = 100,
                                                   Antwort = "$R: sgpf, GP2, Output, none, LevelLow\r\n  GPIOFunctionality, GP2, Output, none, LevelLow\r\nCOM3>",
                                                   EBefehl = eBefehl.None
                                                 });

            _Send_List.Add(new ToSendBefehl { Befehl = "sgpf, GP3, Output, none, LevelLow\r\n", WaitTime = 100,
                                                   Antwort = "$R: sgpf, GP3, Output, none, LevelLow\r\n  GPIOFunctionality, GP3, Output, none, LevelLow\r\nCOM3>",
                                                   EBefehl = eBefehl.None 
                                                 });

            // COM2 and COM3 are paired crosswise: COM2 is set to DC1,DC2 and COM3 to DC2,DC1. The
            // `sdio` entries from here onward carry no tag other than `eBefehl.None`.
            _Send_List.Add(new ToSendBefehl { Befehl = "sdio,COM2,DC1,DC2\r\n", WaitTime = 100,
                                                   Antwort = "$R: sdio,COM2,DC1,DC2\r\n  DataInOut, COM2, DC1, DC2, (on)\r\nCOM3>",
                                                   EBefehl = eBefehl.None
                                                 });

            _Send_List.Add(new ToSendBefehl { Befehl = "sdio,COM3,DC2,DC1\r\n", WaitTime = 100,
                                                   Antwort = "$R: sdio,COM3,DC2,DC1\r\n  DataInOut, COM3, DC2, DC1, (on)\r\nCOM3>",
                                                   EBefehl = eBefehl.None
                                                 });


            // These five entries form a fixed pattern: an empty send with a 100 ms pause, three
            // single `+` characters 100 ms apart, then an empty send with a 500 ms pause. None of
            // them has a newline or an expected reply. The same pattern is repeated in
            // `Funkmodem_Einstellen_Septentrio`.
            _Send_List.Add(new ToSendBefehl { Befehl = "", WaitTime = 100 });
            _Send_List.Add(new ToSendBefehl { Befehl = "+", WaitTime = 100 });
            _Send_List.Add(new ToSendBefehl { Befehl = "+", WaitTime = 100 });
            _Send_List.Add(new ToSendBefehl { Befehl = "+", WaitTime = 100 });
            _Send_List.Add(new ToSendBefehl { Befehl = "", WaitTime = 500 });

            // The two queries get 200 ms pauses and carry the `Funkkanal` and `Protokoll` tags.
            // Those tags, not an `Antwort` string, tell the reply handler what the returned value
            // means.
            _Send_List.Add(new ToSendBefehl { Befehl = "SL$F?\r\n", WaitTime = 200,
                                                   EBefehl = eBefehl.Funkkanal 
                                                 });
            // This query carries the `eBefehl.Protokoll` tag, and its reply is not checked against
            // an `Antwort` string.
            _Send_List.Add(new ToSendBefehl { Befehl = "SL@S?\r\n", WaitTime = 200, 
                                                   EBefehl = eBefehl.Protokoll 
                                                 });
            
            // Liste kommt aus Auto
            for (int i = 1; i < 30; i++)
                _Send_List.Add(new ToSendBefehl { Befehl = "SL$L?" + i.ToString() + "\r\n",
                                                WaitTime = 100, 
                                                EBefehl = eBefehl.Funkkanalliste 
                                              });

            // The loop above runs for i = 1 through 29, so it adds 29 entries, from `SL$L?1` to
            // `SL$L?29`. It sends the index without padding, so i = 7 gives "SL$L?7\r\n". Each of
            // these replies is tagged `Funkkanalliste`.
            _Send_List.Add(new ToSendBefehl { Befehl = "", WaitTime = 100  });
            _Send_List.Add(new ToSendBefehl { Befehl = "SSSSSSSSSS\r\n", WaitTime = 100  });

            // These two commands route COM2 to `none, RTCMv3` and COM3 to `auto, NMEA`. Each has a
            // 200 ms pause and a full expected echo ending in the `COM3>` prompt.
            _Send_List.Add(new ToSendBefehl { Befehl = "sdio, COM2, none, RTCMv3\r\n", WaitTime = 200, 
                                                   Antwort = "$R: sdio, COM2, none, RTCMv3\r\n  DataInOut, COM2, none, RTCMv3, (on)\r\nCOM3>" });
            _Send_List.Add(new ToSendBefehl { Befehl = "sdio, COM3, auto, NMEA\r\n", WaitTime = 200, 
                                                   Antwort = "$R: sdio, COM3, auto, NMEA\r\n  DataInOut, COM3, auto, NMEA, (on)\r\nCOM3>" });

            //Hier werden zeitweise die GP gewechselt

            _Send_List.Add(new ToSendBefehl { Befehl = "sgpf, GP1, Output, none, LevelLow\r\n", WaitTime = 100,
                                                   Antwort = "$R: sgpf, GP1, Output, none, LevelLow\r\n  GPIOFunctionality, GP1, Output, none, LevelLow\r\nCOM3>",
                                                   EBefehl = eBefehl.None
                                                 });

            // This block mirrors the opening GPIO block with each level inverted: GP1 is now low
            // and GP2/GP3 are high. The `sdio` entry that follows uses COM1 instead of COM2.
            _Send_List.Add(new ToSendBefehl { Befehl = "sgpf, GP2, Output, none, LevelHigh\r\n", WaitTime = 100,
                                                   Antwort = "$R: sgpf, GP2, Output, none, LevelHigh\r\n  GPIOFunctionality, GP2, Output, none, LevelHigh\r\nCOM3>",
                                                   EBefehl = eBefehl.None
                                                 });


            _Send_List.Add(new ToSendBefehl { Befehl = "sgpf, GP3, Output, none, LevelHigh\r\n", WaitTime = 100,
                                                   Antwort = "$R: sgpf, GP3, Output, none, LevelHigh\r\n  GPIOFunctionality, GP3, Output, none, LevelHigh\r\nCOM3>",
                                                   EBefehl = eBefehl.None
                                                 });

            _Send_List.Add(new ToSendBefehl { Befehl = "sdio,COM1,DC1,DC2\r\n", WaitTime = 100,
                                                   Antwort = "$R: sdio,COM1,DC1,DC2\r\n  DataInOut, COM1, DC1, DC2, (on)\r\nCOM3>",
                                                   EBefehl = eBefehl.None
                                                 });

            _Send_List.Add(new ToSendBefehl { Befehl = "sdio,COM3,DC2,DC1\r\n", WaitTime = 100,
                                                   Antwort = "$R: sdio,COM3,DC2,DC1\r\n  DataInOut, COM3, DC2, DC1, (on)\r\nCOM3>",
                                                   EBefehl = eBefehl.None
                                                 });

            // This command ends in a bare "\n" rather than "\r\n". Its expected reply is the short
            // string "@PS,1" and has no `COM3>` prompt.
            _Send_List.Add(new ToSendBefehl       { Befehl = "#PSPO,1\n", WaitTime = 100, Antwort = "@PS,1", EBefehl = eBefehl.None });

            _Send_List.Add(new ToSendBefehl { Befehl = "SSSSSSSSSS\r\n", WaitTime = 100  });

            // The list ends by restoring the same COM2/COM3 DC routing that it set at the start,
            // so the port pairing matches the pairing before the GPIO switch.
            _Send_List.Add(new ToSendBefehl { Befehl = "sdio,COM2,DC1,DC2\r\n", WaitTime = 100,
                                                   Antwort = "$R: sdio,COM2,DC1,DC2\r\n  DataInOut, COM2, DC1, DC2, (on)\r\nCOM3>",
                                                   EBefehl = eBefehl.None
                                                 });

            _Send_List.Add(new ToSendBefehl { Befehl = "sdio,COM3,DC2,DC1\r\n", WaitTime = 100,
                                                   Antwort = "$R: sdio,COM3,DC2,DC1\r\n  DataInOut, COM3, DC2, DC1, (on)\r\nCOM3>",
                                                   EBefehl = eBefehl.None
                                                 });

             return _Send_List;
           
        }

        //Baut die Befehle so zusammen dass das Funkmodem passen zum GPF Ausgang mit den Kanal eingestellt wird
        public static List<ToSendBefehl> Funkmodem_Einstellen_Septentrio(int Kanal, eRadioProtocol Protokoll)
        {

            // The first half of this list repeats the start of
            // `Einstellungen_Receiver_Septentrio`: the GPIO levels, the DC routing and the `+`
            // pattern. It then writes values where the other method queries them, and it returns
            // without the second GPIO switch.
            List<ToSendBefehl> _Send_List = new List<ToSendBefehl>();

            _Send_List.Add(new ToSendBefehl { Befehl = "sgpf, GP1, Output, none, LevelHigh\r\n", WaitTime = 100,
            Antwort = "$R: sgpf, GP1, Output, none, LevelHigh\r\n  GPIOFunctionality, GP1, Output, none, LevelHigh\r\nCOM3>",
            EBefehl = eBefehl.None
          });

            _Send_List.Add(new ToSendBefehl { Befehl = "sgpf, GP2, Output, none, LevelLow\r\n", WaitTime = 100,
            Antwort = "$R: sgpf, GP2, Output, none, LevelLow\r\n  GPIOFunctionality, GP2, Output, none, LevelLow\r\nCOM3>",
            EBefehl = eBefehl.None
          });

            _Send_List.Add(new ToSendBefehl { Befehl = "sgpf, GP3, Output, none, LevelLow\r\n", WaitTime = 100,
            Antwort = "$R: sgpf, GP3, Output, none, LevelLow\r\n  GPIOFunctionality, GP3, Output, none, LevelLow\r\nCOM3>",
            EBefehl = eBefehl.None
          });

            _Send_List.Add(new ToSendBefehl { Befehl = "sdio,COM2,DC1,DC2\r\n", WaitTime = 100,
            Antwort = "$R: sdio,COM2,DC1,DC2\r\n  DataInOut, COM2, DC1, DC2, (on)\r\nCOM3>",
            EBefehl = eBefehl.None
          });

            _Send_List.Add(new ToSendBefehl { Befehl = "sdio,COM3,DC2,DC1\r\n", WaitTime = 100,
            Antwort = "$R: sdio,COM3,DC2,DC1\r\n  DataInOut, COM3, DC2, DC1, (on)\r\nCOM3>",
            EBefehl = eBefehl.None
          });

            _Send_List.Add(new ToSendBefehl { Befehl = "", WaitTime = 100 });
            _Send_List.Add(new ToSendBefehl { Befehl = "+", WaitTime = 100 });
            _Send_List.Add(new ToSendBefehl { Befehl = "+", WaitTime = 100 });
            _Send_List.Add(new ToSendBefehl { Befehl = "+", WaitTime = 100 });
            _Send_List.Add(new ToSendBefehl { Befehl = "", WaitTime = 500 });

            // The channel is written as plain decimal text with no range check, so Kanal = 5 gives
            // "SL$F=5\r\n". Both writes expect a reply of "OK".
            _Send_List.Add(new ToSendBefehl { Befehl = "SL$F=" + Kanal.ToString() + "\r\n", Antwort = "OK", WaitTime = 200 });
            // Subtracting two enum values in C# yields their underlying integer difference. So the
            // protocol is sent as its offset from `SATEL`: `SATEL` itself gives "SL@S=0", and the
            // member right after it gives 1. This depends on the declaration order of
            // `eRadioProtocol`.
            _Send_List.Add(new ToSendBefehl { Befehl = "SL@S=" + (Protokoll - eRadioProtocol.SATEL).ToString() + "\r\n", Antwort = "OK", WaitTime = 200 }); 

            _Send_List.Add(new ToSendBefehl { Befehl = "SSSSSSSSSS\r\n", WaitTime = 100 });
            _Send_List.Add(new ToSendBefehl { Befehl = "sdio, COM2, none, RTCMv3\r\n", WaitTime = 200,
                                              Antwort = "$R: sdio, COM2, none, RTCMv3\r\n  DataInOut, COM2, none, RTCMv3, (on)\r\nCOM3>" });

            _Send_List.Add(new ToSendBefehl { Befehl = "sdio, COM3, auto, NMEA\r\n", WaitTime = 200,
                                              Antwort = "$R: sdio, COM3, auto, NMEA\r\n  DataInOut, COM3, auto, NMEA, (on)\r\nCOM3>" });

            return _Send_List;

        }

        //Grundeinstellungen (Modus) Basis
        public static List<ToSendBefehl> Einstellungen_Basis(CL_Receiver_Data.Receiver_Data _Receiver_Daten)
        {
            // The switch has no `default`, so any maker other than the two listed drops out and
            // reaches the empty list below.
            switch (_Receiver_Daten.Hersteller)
            {
                case eReceiverHersteller.Septentrio:
                    return Einstellungen_Basis_Septentrio();
                case eReceiverHersteller.Spectra:
                    return Einstellungen_Basis_Spectra(); 
            }
            return new List<ToSendBefehl>();
        }

        private static List<ToSendBefehl> Einstellungen_Basis_Septentrio()
        {
            // Like the Spectra receiver builder, this builder returns a single bare line break
            // with no wait and no expected reply.
            List<ToSendBefehl> _Send_List = new List<ToSendBefehl>();

            _Send_List.Add(new ToSendBefehl { Befehl = "\r\n", WaitTime = 0  });

            return _Send_List;
        }

        private static List<ToSendBefehl> Einstellungen_Basis_Spectra()
        {
            // This builder returns the same single bare line break, with no wait and no expected
            // reply.
            List<ToSendBefehl> _Send_List = new List<ToSendBefehl>();

            _Send_List.Add(new ToSendBefehl {
                Befehl = "\r\n",
                WaitTime = 0,
                
                
            });

            return _Send_List;
        }

      

        //Holt die Basis Position
        public static List<ToSendBefehl> Basis_Position_Ermittel_Septentrio()
        {
            // This is the only command in the file with a 1000 ms pause. Its expected reply ends
            // after `off` and has no `COM3>` prompt.
            List<ToSendBefehl> _Send_List = new List<ToSendBefehl>();

            _Send_List.Add(new ToSendBefehl { Befehl = "spm, Static, StandAlone+DGPS, Auto\r\n", Antwort = "$R: spm, Static, StandAlone+DGPS, Auto\r\n  PVTMode, Static, StandAlone+DGPS, auto, off", WaitTime = 1000 });

            return _Send_List;
        }

        //Setzt die Basisposition (OBMENO Basis)
        public static List<ToSendBefehl> Basis_Position_Setzten_Septentrio_RenviVex(double Latitude, double Longitude, double Altitude)
        {
            // The numbers are formatted with the current culture's `ToString()`, and then every
            // comma is replaced by a dot. For example, on a German culture, Latitude 48.1234567891
            // is rounded to 9 places, giving "48,123456789", and becomes "48.123456789". Altitude
            // is not rounded before formatting. The expected reply is only the echo prefix up to
            // `Geodetic1,`, because the echoed numbers vary.
            List<ToSendBefehl> _Send_List = new List<ToSendBefehl>();

            _Send_List.Add(new ToSendBefehl { Befehl = "sspg, Geodetic1, " + Math.Round(Latitude,9).ToString().Replace(",", ".") + ", " + Math.Round(Longitude,9).ToString().Replace(",", ".") + ", " + Altitude.ToString().Replace(",", ".") + ", WGS84\r\n", Antwort = "$R: sspg, Geodetic1,", WaitTime = 100 });

            // The mode is set to `Geodetic1` only after `sspg` has written that position, so the
            // mode command refers to the coordinates just sent.
            _Send_List.Add(new ToSendBefehl { Befehl = "spm, Static, StandAlone+DGPS, Geodetic1\r\n", Antwort = "$R: spm, Static, StandAlone+DGPS, Geodetic1\r\n  PVTMode, Static, StandAlone+DGPS, Geodetic1, off", WaitTime = 100 });

            // The `eccf, Current, Boot` command comes last, after both the position and the mode
            // commands, and it has no expected reply.
            _Send_List.Add(new ToSendBefehl { Befehl = "eccf, Current, Boot\r\n", WaitTime = 100 });

            return _Send_List;
        }


         //Setzt die Basisposition (OBMENO Short-APS3)
        public static List<ToSendBefehl> Basis_Position_Setzten_Septentrio_APS3(double Latitude, double Longitude, double Altitude)
        {
            // The commands are the same as in `Basis_Position_Setzten_Septentrio_RenviVex`, with
            // the same text, formatting, expected replies and pauses.
            List<ToSendBefehl> _Send_List = new List<ToSendBefehl>();

            _Send_List.Add(new ToSendBefehl { Befehl = "sspg, Geodetic1, " + Math.Round(Latitude,9).ToString().Replace(",", ".") + ", " + Math.Round(Longitude,9).ToString().Replace(",", ".") + ", " + Altitude.ToString().Replace(",", ".") + ", WGS84\r\n", Antwort = "$R: sspg, Geodetic1,", WaitTime = 100 });

            _Send_List.Add(new ToSendBefehl { Befehl = "spm, Static, StandAlone+DGPS, Geodetic1\r\n", Antwort = "$R: spm, Static, StandAlone+DGPS, Geodetic1\r\n  PVTMode, Static, StandAlone+DGPS, Geodetic1, off", WaitTime = 100 });

            _Send_List.Add(new ToSendBefehl { Befehl = "eccf, Current, Boot\r\n", WaitTime = 100 });

            return _Send_List;
        }

        /// <summary>
        /// Converts a degrees-and-minutes value packed as DDMM.mm into decimal degrees. Dividing by
        /// 100 splits degrees from minutes, and multiplying the remainder by 5/3 turns hundredths
        /// of a degree into sixtieths. For example, 4807.5 / 100 = 48.075, which floors to 48. Then
        /// 0.075 × 5/3 = 0.125, so the result is 48.125, which matches 7.5 minutes / 60.
        /// </summary>
        private static double DMm_in_DEG(double Min_Sec)
        {
            double _Deg = Math.Floor(Min_Sec / 100);
            double _Sec = ((Min_Sec / 100) - _Deg) * 5 / 3;
            return _Deg + _Sec;
        }

        

    }
}
