/*
 * Asks the licence server whether this device holds a licence, and registers an e-mail address
 * for a free licence. The server's address is the setting "LizenzServer" in the program's config.
 * GET <server>lizenz?geraet=<Kennung> answers with a licence state as text on its first line
 * (KeineLizenz, TestlizenzGueltig, TestlizenzAbgelaufen, FreieLizenzGueltig,
 * FreieLizenzAbgelaufen) and the end date as yyyy-MM-dd on an optional second line. POST
 * <server>registrierung with email and geraet answers 200 when the licence was granted; any other
 * status refuses it. No answer at all, or one that names no state, gives ServerFehler with the
 * reason in Grund. The device id is the machine name.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;
using System.Net;
using System.Text;

namespace PribeNex
{
    public class LizenzPruefung
    {
        private readonly string _serverAdresse;

        public LizenzPruefung() : this(ConfigurationManager.AppSettings["LizenzServer"])
        {
        }

        public LizenzPruefung(string serverAdresse)
        {
            _serverAdresse = serverAdresse;
        }

        /// <summary>
        /// Fragt den Lizenzstatus dieses Geräts beim Lizenzserver ab.
        /// </summary>
        public LizenzErgebnis Pruefe()
        {
            try
            {
                using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    string[] antwort = client.DownloadString(_serverAdresse + "lizenz?geraet=" + Uri.EscapeDataString(Environment.MachineName))
                        .Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

                    // Only the names of the check's own states count; numbers or registration
                    // states are no licence state.
                    string zustand = antwort.Length > 0 ? antwort[0].Trim() : string.Empty;
                    LizenzDialogModus modus = Enum.IsDefined(typeof(LizenzDialogModus), zustand)
                        ? (LizenzDialogModus)Enum.Parse(typeof(LizenzDialogModus), zustand)
                        : LizenzDialogModus.ServerFehler;
                    if (modus > LizenzDialogModus.FreieLizenzAbgelaufen)
                    {
                        return Fehler("Der Lizenzserver hat eine unbekannte Antwort gegeben.");
                    }

                    DateTime gueltigBis;
                    return new LizenzErgebnis
                    {
                        DialogModus = modus,
                        GueltigBis = antwort.Length > 1 && DateTime.TryParseExact(antwort[1].Trim(), "yyyy-MM-dd",
                            CultureInfo.InvariantCulture, DateTimeStyles.None, out gueltigBis) ? gueltigBis : (DateTime?)null
                    };
                }
            }
            catch (Exception ex)
            {
                return Fehler("Der Lizenzserver ist nicht erreichbar: " + ex.Message);
            }
        }

        /// <summary>
        /// Registriert die E-Mail-Adresse für eine kostenlose Lizenz dieses Geräts.
        /// </summary>
        public LizenzErgebnis Registriere(string email)
        {
            try
            {
                using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    client.UploadValues(_serverAdresse + "registrierung", new NameValueCollection
                    {
                        { "email", email ?? string.Empty },
                        { "geraet", Environment.MachineName }
                    });
                    return new LizenzErgebnis { DialogModus = LizenzDialogModus.Registriert };
                }
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // The server answered, but refused the registration.
                return new LizenzErgebnis { DialogModus = LizenzDialogModus.RegistriertFehler };
            }
            catch (Exception ex)
            {
                return Fehler("Der Lizenzserver ist nicht erreichbar: " + ex.Message);
            }
        }

        private static LizenzErgebnis Fehler(string grund)
        {
            return new LizenzErgebnis { DialogModus = LizenzDialogModus.ServerFehler, Grund = grund };
        }
    }
}
