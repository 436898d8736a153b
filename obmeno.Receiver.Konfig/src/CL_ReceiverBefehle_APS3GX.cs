/*
 * Builds ordered lists of ToSendBefehl entries for the APS3GX receiver without sending anything.
 * Each entry holds a command string and a WaitTime, and some also hold an expected Antwort or an
 * EBefehl tag for the reply. Every public radio-modem builder wraps its private "_ohne_DaisyChain"
 * steps between FunkmodemDaisyChain_Aufbau and FunkmodemDaisyChain_Abbau, and the three setters
 * then append SaveKonfig as the final step. The data object is only read here, and only for its
 * Empfang_Korrekturdaten value. Each call returns a new list, and the caller must send it in list
 * order.
 */
using System.Collections.Generic;

namespace obmeno.Receiver.Konfig
{
    /// <summary>
    /// Holds no state: the same arguments always build the same command list, so calling any method
    /// more than once has no side effects.
    /// </summary>
    internal static class CL_ReceiverBefehle_APS3GX
    {


        /// <summary>
        /// Queues three reads in this order: the COM2 in/out setting ($gdio), the full radio-modem
        /// read with its daisy chain, then the positioning mode ($gpm). FunkmodemDaisyChain_Aufbau
        /// queues its own $gdio when the stored source is Verbindung or Unknown, so in those cases
        /// the result holds that query twice.
        /// </summary>
        internal static List<ToSendBefehl> Receiver_Einstellungen_Auslesen(CL_Receiver_Data.Receiver_Data clReceiverData)
        {
            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();

            // Korrekturdatenquelle auslesen
            foreach (ToSendBefehl tb in Receiver_Korrekturdatenquelle_Auslesen(clReceiverData))
            {
                liToSend.Add(tb);
            }

            // Funkmodem auslesen
            foreach (ToSendBefehl tb in Funkmodem_Auslesen(clReceiverData))
            {
                liToSend.Add(tb);
            }

            // Empfangsmodus auslesen
            foreach (ToSendBefehl tb in Receiver_Modus_Auslesen(clReceiverData))
            {
                liToSend.Add(tb);
            }


            return liToSend;

        }

        /// <summary>
        /// Returns the single eccf, Current, Boot command with WaitTime 100, and ignores its data
        /// argument. The setters call it only after FunkmodemDaisyChain_Abbau, so it runs once the
        /// receiver's ports are back in normal routing.
        /// </summary>
        private static List<ToSendBefehl> SaveKonfig(CL_Receiver_Data.Receiver_Data clReceiverData)
        {
            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();

            liToSend.Add(new ToSendBefehl() { Befehl = "eccf, Current, Boot\r\n", WaitTime = 100 });

            return liToSend;
        }




        /// <summary>
        /// Opens the daisy chain once, sets the channel and then the protocol, closes the chain,
        /// and saves. Each inner step ends with its own "SL**&gt;" line, so the list holds that
        /// line twice. Kanal is inserted into the command as given, with no range check.
        /// </summary>
        internal static List<ToSendBefehl> Funkmodem_Einstellen(CL_Receiver_Data.Receiver_Data clReceiverData, int Kanal, eRadioProtocol Protokoll)
        {
            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();

            // Daisychain aktivieren
            foreach (ToSendBefehl tb in FunkmodemDaisyChain_Aufbau(clReceiverData))
            {
                liToSend.Add(tb);
            }

            // Funkkanal Einstellen
            foreach (ToSendBefehl tb in Funkmodem_Funkkanal_Einstellen_ohne_DaisyChain(clReceiverData, Kanal))
            {
                liToSend.Add(tb);
            }

            // Funkprotokoll Einstellen
            foreach (ToSendBefehl tb in Funkmodem_Funkprotokoll_Einstellen_ohne_DaisyChain(clReceiverData, Protokoll))
            {
                liToSend.Add(tb);
            }


            // Daisychain deaktivieren
            foreach (ToSendBefehl tb in FunkmodemDaisyChain_Abbau(clReceiverData))
            {
                liToSend.Add(tb);
            }

            // Da der Telegrammanalyzer restarted, benötigen wir seine Einstellung erst ganz am Schluss
            foreach (ToSendBefehl tb in SaveKonfig(clReceiverData))
            {
                liToSend.Add(tb);
            }




            return liToSend;



        }


        /// <summary>
        /// Reads the channel list before the current channel. Parser_Funkmodem_Funkkanal can only
        /// map the reported RX frequency to a channel number once Kanalliste has been filled, and
        /// Kanalliste stays null until a list reply has been parsed.
        /// </summary>
        internal static List<ToSendBefehl> Funkmodem_Auslesen(CL_Receiver_Data.Receiver_Data clReceiverData)
        {

            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();

            // Daisychain aktivieren
            foreach (ToSendBefehl tb in FunkmodemDaisyChain_Aufbau(clReceiverData))
            {
                liToSend.Add(tb);
            }


            // Funkkanalliste auslesen
            foreach (ToSendBefehl tb in Funkmodem_Funkkanalliste_Auslesen_ohne_DaisyChain(clReceiverData))
            {
                liToSend.Add(tb);
            }


            // Aktuelle Kanal auslesen
            foreach (ToSendBefehl tb in Funkmodem_Funkkanal_Auslesen_ohne_DaisyChain(clReceiverData))
            {
                liToSend.Add(tb);
            }


            // Funkprotokoll auslesen
            foreach (ToSendBefehl tb in Funkmodem_Funkprotokoll_Auslesen_ohne_DaisyChain(clReceiverData))
            {
                liToSend.Add(tb);
            }



            // Daisychain deaktivieren
            foreach (ToSendBefehl tb in FunkmodemDaisyChain_Abbau(clReceiverData))
            {
                liToSend.Add(tb);
            }

            return liToSend;

        }


        /// <summary>
        /// Uses the same frame as Funkmodem_Einstellen but changes only the channel; the modem's
        /// protocol setting is left alone.
        /// </summary>
        internal static List<ToSendBefehl> Funkmodem_Funkkanal_Einstellen(CL_Receiver_Data.Receiver_Data clReceiverData, int Kanal)
        {
            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();

            // Daisychain aktivieren
            foreach (ToSendBefehl tb in FunkmodemDaisyChain_Aufbau(clReceiverData))
            {
                liToSend.Add(tb);
            }

            // Funkkanal Einstellen
            foreach (ToSendBefehl tb in Funkmodem_Funkkanal_Einstellen_ohne_DaisyChain(clReceiverData, Kanal))
            {
                liToSend.Add(tb);
            }

            // Daisychain deaktivieren
            foreach (ToSendBefehl tb in FunkmodemDaisyChain_Abbau(clReceiverData))
            {
                liToSend.Add(tb);
            }


            // Da der Telegrammanalyzer restarted, benötigen wir seine Einstellung erst ganz am Schluss
            foreach (ToSendBefehl tb in SaveKonfig(clReceiverData))
            {
                liToSend.Add(tb);
            }


            return liToSend;

        }

        /// <summary>
        /// Read-only path: nothing is changed, so no SaveKonfig is appended after the teardown.
        /// </summary>
        internal static List<ToSendBefehl> Funkmodem_Funkkanal_Auslesen(CL_Receiver_Data.Receiver_Data clReceiverData)
        {

            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();

            // Daisychain aktivieren
            foreach (ToSendBefehl tb in FunkmodemDaisyChain_Aufbau(clReceiverData))
            {
                liToSend.Add(tb);
            }


            // Aktuelle Kanal auslesen
            foreach (ToSendBefehl tb in Funkmodem_Funkkanal_Auslesen_ohne_DaisyChain(clReceiverData))
            {
                liToSend.Add(tb);
            }



            // Daisychain deaktivieren
            foreach (ToSendBefehl tb in FunkmodemDaisyChain_Abbau(clReceiverData))
            {
                liToSend.Add(tb);
            }

            return liToSend;

        }

        /// <summary>
        /// Example: Kanal 5 gives "SL$F=5\r\n" followed by "SL**&gt;\r\n", each with WaitTime 200.
        /// Every caller places this between FunkmodemDaisyChain_Aufbau and
        /// FunkmodemDaisyChain_Abbau.
        /// </summary>
        private static List<ToSendBefehl> Funkmodem_Funkkanal_Einstellen_ohne_DaisyChain(CL_Receiver_Data.Receiver_Data clReceiverData, int Kanal)
        {
            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();

            liToSend.Add(new ToSendBefehl() { Befehl = "SL$F=" + Kanal.ToString() + "\r\n", WaitTime = 200 });
            liToSend.Add(new ToSendBefehl() { Befehl = "SL**>\r\n", WaitTime = 200 });

            return liToSend;

        }

        /// <summary>
        /// One query tagged eBefehl.Funkkanal and with no Antwort, so the reply is left to
        /// whichever code handles that tag.
        /// </summary>
        private static List<ToSendBefehl> Funkmodem_Funkkanal_Auslesen_ohne_DaisyChain(CL_Receiver_Data.Receiver_Data clReceiverData)
        {
            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();

            liToSend.Add(new ToSendBefehl() { Befehl = "SL&F?\r\n", WaitTime = 100, EBefehl = eBefehl.Funkkanal });


            return liToSend;

        }



        /// <summary>
        /// Changes only the protocol, with the same daisy-chain frame and final save as the channel
        /// setter.
        /// </summary>
        internal static List<ToSendBefehl> Funkmodem_Funkprotokoll_Einstellen(CL_Receiver_Data.Receiver_Data clReceiverData, eRadioProtocol Protokoll)
        {
            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();

            // Daisychain aktivieren
            foreach (ToSendBefehl tb in FunkmodemDaisyChain_Aufbau(clReceiverData))
            {
                liToSend.Add(tb);
            }


            // Funkprotokoll Einstellen
            foreach (ToSendBefehl tb in Funkmodem_Funkprotokoll_Einstellen_ohne_DaisyChain(clReceiverData, Protokoll))
            {
                liToSend.Add(tb);
            }


            // Daisychain deaktivieren
            foreach (ToSendBefehl tb in FunkmodemDaisyChain_Abbau(clReceiverData))
            {
                liToSend.Add(tb);
            }

            // Da der Telegrammanalyzer restarted, benötigen wir seine Einstellung erst ganz am Schluss
            foreach (ToSendBefehl tb in SaveKonfig(clReceiverData))
            {
                liToSend.Add(tb);
            }



            return liToSend;

        }

        /// <summary>
        /// Read-only counterpart of the protocol setter: it has the same frame, with no save at the
        /// end.
        /// </summary>
        internal static List<ToSendBefehl> Funkmodem_Funkprotokoll_Auslesen(CL_Receiver_Data.Receiver_Data clReceiverData)
        {

            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();

            // Daisychain aktivieren
            foreach (ToSendBefehl tb in FunkmodemDaisyChain_Aufbau(clReceiverData))
            {
                liToSend.Add(tb);
            }


            // Funkprotokoll auslesen
            foreach (ToSendBefehl tb in Funkmodem_Funkprotokoll_Auslesen_ohne_DaisyChain(clReceiverData))
            {
                liToSend.Add(tb);
            }



            // Daisychain deaktivieren
            foreach (ToSendBefehl tb in FunkmodemDaisyChain_Abbau(clReceiverData))
            {
                liToSend.Add(tb);
            }

            return liToSend;

        }


        /// <summary>
        /// The number sent is the enum member's distance from eRadioProtocol.SATEL. SATEL itself
        /// gives "SL@S=0", and the member two places after it gives "SL@S=2".
        /// Parser_Funkmodem_Protokoll reverses this by adding the read number back to SATEL, so the
        /// enum's member order must match the modem's numbering.
        /// </summary>
        private static List<ToSendBefehl> Funkmodem_Funkprotokoll_Einstellen_ohne_DaisyChain(CL_Receiver_Data.Receiver_Data clReceiverData, eRadioProtocol Protokoll)
        {
            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();


            liToSend.Add(new ToSendBefehl() { Befehl = "SL@S=" + (Protokoll - eRadioProtocol.SATEL).ToString() + "\r\n", WaitTime = 200 });
            liToSend.Add(new ToSendBefehl() { Befehl = "SL**>\r\n", WaitTime = 200 });

            return liToSend;

        }


        /// <summary>
        /// Tagged eBefehl.Protokoll; the reply's trailing digits are turned back into the enum by
        /// Parser_Funkmodem_Protokoll.
        /// </summary>
        private static List<ToSendBefehl> Funkmodem_Funkprotokoll_Auslesen_ohne_DaisyChain(CL_Receiver_Data.Receiver_Data clReceiverData)
        {
            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();


            liToSend.Add(new ToSendBefehl() { Befehl = "SL@S?\r\n", WaitTime = 100, EBefehl = eBefehl.Protokoll });

            return liToSend;

        }



        /// <summary>
        /// Builds the same frame as Funkmodem_Auslesen, limited to the 29 list queries.
        /// </summary>
        internal static List<ToSendBefehl> Funkmodem_Funkkanalliste_Auslesen(CL_Receiver_Data.Receiver_Data clReceiverData)
        {
            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();

            // Daisychain aktivieren
            foreach (ToSendBefehl tb in FunkmodemDaisyChain_Aufbau(clReceiverData))
            {
                liToSend.Add(tb);
            }


            // Funkkanalliste auslesen
            foreach (ToSendBefehl tb in Funkmodem_Funkkanalliste_Auslesen_ohne_DaisyChain(clReceiverData))
            {
                liToSend.Add(tb);
            }


            // Daisychain deaktivieren
            foreach (ToSendBefehl tb in FunkmodemDaisyChain_Abbau(clReceiverData))
            {
                liToSend.Add(tb);
            }

            return liToSend;

        }

        /// <summary>
        /// Queries list slots 1 through 29, because the loop stops before 30. This gives 29
        /// commands, "SL$L?1\r\n" to "SL$L?29\r\n", each with the short WaitTime 10 and tagged
        /// eBefehl.Funkkanalliste. If a slot answers ERROR, Parser_Funkmodem_Funkkanalliste accepts
        /// that reply without adding an entry.
        /// </summary>
        private static List<ToSendBefehl> Funkmodem_Funkkanalliste_Auslesen_ohne_DaisyChain(CL_Receiver_Data.Receiver_Data clReceiverData)
        {
            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();

            for (int i = 1; i < 30; i++)
            {
                liToSend.Add(new ToSendBefehl() { Befehl = "SL$L?" + i.ToString() + "\r\n", WaitTime = 10, EBefehl = eBefehl.Funkkanalliste });
            }

            return liToSend;
        }




        /// <summary>
        /// Connects the receiver's ports to the radio modem: three GP pin levels, then two sdio
        /// lines, then a wait with no command, three "+" entries, and a 1000 wait before modem
        /// commands follow.
        /// </summary>
        private static List<ToSendBefehl> FunkmodemDaisyChain_Aufbau(CL_Receiver_Data.Receiver_Data clReceiverData)
        {
            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();


            // Wenn Verbindung bzw unknownn dann jetzt erst ermitteln
            if ((clReceiverData.Empfang_Korrekturdaten == eKorrekturdaten.Verbindung) ||
                (clReceiverData.Empfang_Korrekturdaten == eKorrekturdaten.Unknown)
                )
            {
                // The check above uses Empfang_Korrekturdaten as stored when the list is built.
                // The reply to this queued read is parsed only later, so it cannot change this
                // list or the restore step that FunkmodemDaisyChain_Abbau adds.
                foreach (ToSendBefehl tb in Receiver_Korrekturdatenquelle_Auslesen(clReceiverData))
                {
                    liToSend.Add(tb);
                }
            }

            // Access-Pin GP1 High
            liToSend.Add(new ToSendBefehl()
            {
                EBefehl = eBefehl.None,
                Befehl = "sgpf, GP1, Output, none, LevelHigh\r\n",
                WaitTime = 100
            }); // Softwarebefehl


            // Pin GP2 Low
            liToSend.Add(new ToSendBefehl()
            {
                EBefehl = eBefehl.None,
                Befehl = "sgpf, GP2, Output, none, LevelLow\r\n",
                WaitTime = 100
            }); // Softwarebefehl

            // Pin GP3 Low
            liToSend.Add(new ToSendBefehl()
            {
                EBefehl = eBefehl.None,
                Befehl = "sgpf, GP3, Output, none, LevelLow\r\n",
                WaitTime = 100
            }); // Softwarebefehl


            // COM2 takes DC1 in and DC2 out, and COM3 the reverse, so the two ports get swapped
            // DC1/DC2 roles. Both lines are queued after the pin settings and before the modem is
            // addressed.
            liToSend.Add(new ToSendBefehl()
            {
                EBefehl = eBefehl.None,
                Befehl = "sdio,COM2,DC1,DC2\r\n",
                WaitTime = 100
            });

            liToSend.Add(new ToSendBefehl()
            {
                EBefehl = eBefehl.None,
                Befehl = "sdio,COM3,DC2,DC1\r\n",
                WaitTime = 100
            });



            // Wakup Receiver
            liToSend.Add(new ToSendBefehl() { WaitTime = 100 });


            // Non Logging Quit
            liToSend.Add(new ToSendBefehl() { Befehl = "+", WaitTime = 100 });
            // Each "+" is a separate entry with WaitTime 100 and, unlike the other commands here,
            // has no "\r\n" line ending.
            liToSend.Add(new ToSendBefehl() { Befehl = "+", WaitTime = 100 });
            liToSend.Add(new ToSendBefehl() { Befehl = "+", WaitTime = 100 });

            // 1sec warten
            liToSend.Add(new ToSendBefehl() { WaitTime = 1000 });



            return liToSend;


        }


        /// <summary>
        /// Closes the chain. It sends "SL@X=9" and a run of S characters to the modem, restores
        /// COM2's source from Empfang_Korrekturdaten as stored at build time, and sets COM3 back to
        /// NMEA output. An Unknown value restores COM2 to auto, the same as Funkmodem.
        /// </summary>
        private static List<ToSendBefehl> FunkmodemDaisyChain_Abbau(CL_Receiver_Data.Receiver_Data clReceiverData)
        {
            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();

            // Daisy Chain Funkmodem quit 
            liToSend.Add(new ToSendBefehl() { Befehl = "SL@X=9\r\n", WaitTime = 250 });

            // This entry has WaitTime 1000, the longest wait in the teardown, before the
            // receiver's own commands follow.
            liToSend.Add(new ToSendBefehl() { Befehl = "SSSSSSSSSS\r\n", WaitTime = 1000 });

            // Sicherheitshalber schon mal die Korrekturdatenquelle
            foreach (ToSendBefehl tb in Receiver_Korrekturdatenquelle_Einstellen(clReceiverData, clReceiverData.Empfang_Korrekturdaten))
            {
                liToSend.Add(tb);
            }

            // Empfänger für NMEA setzen
            liToSend.Add(new ToSendBefehl() { Befehl = "sdio, COM3, auto, NMEA\r\n", WaitTime = 100 });



            return liToSend;

        }



        /// <summary>
        /// A single $gpm query; Parser matches the first field of its reply and passes the reply to
        /// Parser_Modus.
        /// </summary>
        internal static List<ToSendBefehl> Receiver_Modus_Auslesen(CL_Receiver_Data.Receiver_Data clReceiverData)
        {

            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();

            liToSend.Add(new ToSendBefehl() { Befehl = "$gpm\r\n", WaitTime = 250 });

            return liToSend;

        }


        /// <summary>
        /// Rover set-up. It first sets baud rates and flow control for COM1 to COM3. It then routes
        /// data: COM3 gets SBF and NMEA, COM2 gets auto input with no output, and COM4 gets
        /// neither. Next come the PVT mode, antenna, marker, geoid and two NMEA streams, and
        /// finally eccf and a 2000 wait.
        /// </summary>
        internal static List<ToSendBefehl> Receiver_Modus_Rover_Einstellen(CL_Receiver_Data.Receiver_Data clReceiverData)
        {
            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();

            liToSend.Add(new ToSendBefehl() { Befehl = "setCOMSettings, COM1, baud2400, BITS8, NO, BIT1, NONE\r\n", WaitTime = 100 });
            liToSend.Add(new ToSendBefehl() { Befehl = "setCOMSettings, COM2, baud115200 ,BITS8 ,NO ,BIT1 ,RTS | CTS\r\n", WaitTime = 100 });
            liToSend.Add(new ToSendBefehl() { Befehl = "setCOMSettings, COM3, baud115200 ,BITS8 ,NO ,BIT1 , RTS | CTS\r\n", WaitTime = 100 });
            liToSend.Add(new ToSendBefehl() { Befehl = "setDataInOut, COM4, none, none\r\n", WaitTime = 100 });
            liToSend.Add(new ToSendBefehl() { Befehl = "setDataInOut, COM3, auto, SBF + NMEA\r\n", WaitTime = 100 });
            liToSend.Add(new ToSendBefehl() { Befehl = "sdio, COM2, auto, none\r\n", WaitTime = 100 });


            liToSend.Add(new ToSendBefehl() { Befehl = "setPVTMode, Rover, StandAlone + DGPS + RTKFloat + RTKFixed\r\n", WaitTime = 100 });
            liToSend.Add(new ToSendBefehl() { Befehl = "setAntennaOffset, Main, 0.0000, 0.0000, 0.0000, \"APSAPS-3L NONE\", \"APS3G\", 0\r\n", WaitTime = 100 });
            liToSend.Add(new ToSendBefehl() { Befehl = "setMarkerParameters, APS_, ,\r\n", WaitTime = 100 });
            liToSend.Add(new ToSendBefehl() { Befehl = "setGeoidUndulation, manual, 0.0\r\n", WaitTime = 100 });
            // Stream1 sends GGA, GSA, GST and GMP every 500 ms on COM3, and Stream2 sends GSV
            // every 5 s on the same port.
            liToSend.Add(new ToSendBefehl() { Befehl = "$sno, Stream1, COM3, GGA+GSA+GST+GMP, msec500\r\n", WaitTime = 100 });
            liToSend.Add(new ToSendBefehl() { Befehl = "$sno, Stream2, COM3, GSV, sec5\r\n", WaitTime = 100 });



            liToSend.Add(new ToSendBefehl() { Befehl = "eccf, Current, Boot\r\n", WaitTime = 100 });

            liToSend.Add(new ToSendBefehl() { WaitTime = 2000 }); // Warte auf das Telegramm vom Receiver restart


            return liToSend;

        }



        /// <summary>
        /// Base set-up: limits Stream1 to GGA+GSA once per second, switches to static mode with an
        /// automatically found position, then saves with eccf. Both of the first two commands set
        /// an Antwort holding the receiver's full expected echo.
        /// </summary>
        internal static List<ToSendBefehl> Receiver_Modus_Basis_Einstellen(CL_Receiver_Data.Receiver_Data clReceiverData)
        {

            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();

            // Wir müssen reduzieren auf eine NMEA-Ausgabe, sonst gibs später Probleme beim einsetzen der Position (parser)
            liToSend.Add(new ToSendBefehl() { Befehl = "$sno, Stream1, COM3, GGA+GSA, sec1\r\n", Antwort = "$R: sno, Stream1, COM3, GGA+GSA, sec1\r\n  NMEAOutput, Stream1, COM3, GGA+GSA, sec1", WaitTime = 500 });



            // Statischen Modus einstellen
            liToSend.Add(new ToSendBefehl()
            {
                Befehl = "$spm, Static, all, Auto\r\n",
                Antwort = "$R: spm, Static, all, Auto\r\n  PVTMode, Static, StandAlone+SBAS+DGPS+RTKFloat+RTKFixed, auto, off",
                WaitTime = 1000
            });

            liToSend.Add(new ToSendBefehl() { Befehl = "eccf, Current, Boot\r\n", WaitTime = 100 });


            return liToSend;
        }


        /// <summary>
        /// Reads the COM2 data-in/out setting; Parser_Korrekturdatenquelle maps the fourth field of
        /// the reply to Funkmodem or Verbindung.
        /// </summary>
        internal static List<ToSendBefehl> Receiver_Korrekturdatenquelle_Auslesen(CL_Receiver_Data.Receiver_Data clReceiverData)
        {

            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();

            // Korrekturdatenquelle auslesen
            liToSend.Add(new ToSendBefehl() { Befehl = "$gdio, COM2\r\n", WaitTime = 250 });


            return liToSend;

        }

        /// <summary>
        /// Maps the source to COM2 input: Funkmodem and Unknown give "auto", and Verbindung gives
        /// "none". Any other enum value matches no case and yields an empty list.
        /// </summary>
        internal static List<ToSendBefehl> Receiver_Korrekturdatenquelle_Einstellen(CL_Receiver_Data.Receiver_Data clReceiverData,
            eKorrekturdaten _eKorrekturdaten)
        {

            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();


            // Korrekturdatenquelle einstellen
            switch (_eKorrekturdaten)
            {
                case eKorrekturdaten.Unknown:
                case eKorrekturdaten.Funkmodem:

                    liToSend.Add(new ToSendBefehl() { Befehl = "sdio, COM2, auto, none\r\n", WaitTime = 250 });
                    break;


                case eKorrekturdaten.Verbindung:
                    liToSend.Add(new ToSendBefehl() { Befehl = "sdio, COM2, none, none\r\n", WaitTime = 250 });
                    break;

            }



            return liToSend;

        }


        /// <summary>
        /// Queues only the static, automatic-position mode command. Unlike
        /// Receiver_Modus_Basis_Einstellen it neither changes the NMEA stream nor saves, and its
        /// Antwort omits the trailing ", off".
        /// </summary>
        internal static List<ToSendBefehl> Basis_Position_Ermitteln(CL_Receiver_Data.Receiver_Data clReceiverData)
        {

            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();


            liToSend.Add(new ToSendBefehl()
            {
                Befehl = "$spm, Static, all, Auto\r\n",
                Antwort = "$R: spm, Static, all, Auto\r\n  PVTMode, Static, StandAlone+SBAS+DGPS+RTKFloat+RTKFixed, auto",
                WaitTime = 1000
            });


            return liToSend;

        }

        /// <summary>
        /// Latitude and longitude are rounded to 9 decimals, but altitude is not. Each value is
        /// formatted with the current culture and any comma is then replaced by a dot. Example:
        /// 48.1234567891 on a German system formats as "48,123456789" and is sent as
        /// "48.123456789". The Antwort holds only the echo prefix, without the numbers.
        /// </summary>
        internal static List<ToSendBefehl> Basis_Position_Setzen(CL_Receiver_Data.Receiver_Data clReceiverData, double Latitude, double Longitude, double Altitude)
        {

            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();

            // Position einstellen

            liToSend.Add(new ToSendBefehl()
            {
                Befehl = "sspg, Geodetic1, " + System.Math.Round(Latitude, 9).ToString().Replace(",", ".") + ", " + System.Math.Round(Longitude, 9).ToString().Replace(",", ".") + ", " + Altitude.ToString().Replace(",", ".") + ", WGS84\r\n",
                Antwort = "$R: sspg, Geodetic1,",
                WaitTime = 100
            });


            // Basisposition konfigurieren
            liToSend.Add(new ToSendBefehl()
            {
                Befehl = "spm, Static, all, Geodetic1\r\n",
                Antwort = "$R: spm, Static, all, Geodetic1\r\n  PVTMode, Static, StandAlone+SBAS+DGPS+RTKFloat+RTKFixed, Geodetic1",
                WaitTime = 100
            });


            liToSend.Add(new ToSendBefehl() { Befehl = "eccf, Current, Boot\r\n", WaitTime = 100 });


            return liToSend;

        }


        /// <summary>
        /// Closes the daisy chain (WaitTime 500 per step) and sets fixed port roles: COM2 outputs
        /// RTCMv3 and takes no input, and COM3 takes auto input and outputs NMEA. Unlike
        /// FunkmodemDaisyChain_Abbau, it ignores Empfang_Korrekturdaten.
        /// </summary>
        internal static List<ToSendBefehl> Reset_Receiver_Basis(CL_Receiver_Data.Receiver_Data clReceiverData)
        {

            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();



            liToSend.Add(new ToSendBefehl()
            {
                Befehl = "SL@X=9\r\n",
                WaitTime = 500
            }); // Daisy Chain quit

            liToSend.Add(new ToSendBefehl()
            {
                Befehl = "SSSSSSSSSS\r\n",
                WaitTime = 500
            }); //  quit



            // Rücksetzen, damit wieder defaultmäßig auf COM2 geschickt wird, egal ob nun
            // Basis oder Rover
            liToSend.Add(new ToSendBefehl()
            {
                Befehl = "$sdio, COM2, none, RTCMv3\r\n",
                WaitTime = 500
            });


            // sourcen für run 
            liToSend.Add(new ToSendBefehl()
            {
                Befehl = "$sdio, COM3, auto, NMEA\r\n",
                WaitTime = 500
            });


            return liToSend;

        }


        /// <summary>
        /// Identical to Reset_Receiver_Basis except for COM2, which gets auto input and no output.
        /// </summary>
        internal static List<ToSendBefehl> Reset_Receiver_Rover(CL_Receiver_Data.Receiver_Data clReceiverData)
        {

            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();



            liToSend.Add(new ToSendBefehl()
            {
                Befehl = "SL@X=9\r\n",
                WaitTime = 500
            }); // Daisy Chain quit

            liToSend.Add(new ToSendBefehl()
            {
                Befehl = "SSSSSSSSSS\r\n",
                WaitTime = 500
            }); //  quit



            // Rücksetzen auf run-Modus
            liToSend.Add(new ToSendBefehl()
            {
                Befehl = "$sdio, COM2, auto, none\r\n",
                WaitTime = 500
            });


            // sourcen für run 
            liToSend.Add(new ToSendBefehl()
            {
                Befehl = "$sdio, COM3, auto, NMEA\r\n",
                WaitTime = 500
            });


            return liToSend;

        }





        /// <summary>
        /// Hard reset with WaitTime 100. Its Antwort is "$GPGSV", an NMEA satellites-in-view
        /// sentence, rather than an echo of the command.
        /// </summary>
        internal static List<ToSendBefehl> Restart_Receiver(CL_Receiver_Data.Receiver_Data clReceiverData)
        {

            List<ToSendBefehl> liToSend = new List<ToSendBefehl>();

            liToSend.Add(new ToSendBefehl()
            {
                Befehl = "exeResetReceiver, Hard, none\r\n",
                WaitTime = 100,
                Antwort = "$GPGSV"
            });


            return liToSend;

        }




    }
}
