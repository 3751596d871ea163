/*
 * Builds the agent desktop configuration template in code: a tree of translated categories, each
 * holding attribute templates keyed by configuration key, plus a validation delegate. CreateAll
 * returns that template in a list. CreateForKey returns it by key or derives the subset a user may
 * override. Trans packs Polish, English and German labels into a Translation. Each call builds a
 * new template and new lists, so a caller can change what it gets without touching what another
 * call returned. The category tags AgentUser and AgentComputer decide what the user variant keeps.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.ConfigurationTemplates;

public class ConfigurationTemplateFactory(IStringLocalizer localizer)
{
    /// <summary>
    /// Returns a new list with a single, freshly built agent desktop template.
    /// </summary>
    public List<ConfigurationTemplate> CreateAll()
    {
        return
        [
            CreateForAgentDesktop()
        ];
    }

    /// <summary>
    /// Both supported keys start from a new agent desktop build, so filtering the user variant
    /// never alters a template handed out elsewhere; any other key falls through to the exception.
    /// </summary>
    public ConfigurationTemplate CreateForKey(Guid configurationKey)
    {
        if (configurationKey == ConfigurationKey.AgentDesktop)
            return CreateForAgentDesktop();
        // Keeps the categories whose Tag is null or AgentUser, then applies the same test to each
        // kept category's children. Attributes, deeper levels and CanOverride are left as they
        // are. Each kept top-level category needs a non-null Children list, or the inner Where
        // throws ArgumentNullException.
        if (configurationKey == ConfigurationKey.AgentDesktop_User)
        {
            // Clone the configuration
            var userConfig = CreateForAgentDesktop();
            // Only get the categories, that can be overriden by the user
            userConfig.Categories = userConfig.Categories.Where(x => x.Tag is null or ConfigurationCategoryTemplateTag.AgentUser)
                .ToList();
            // For each category remove all child categories, that are not overridable by the user
            foreach (var cat in userConfig.Categories)
                cat.Children = cat.Children.Where(x => x.Tag is null or ConfigurationCategoryTemplateTag.AgentUser).ToList();
            return userConfig;
        }

        throw new ArgumentOutOfRangeException();
    }
    /// <summary>
    /// Expression-bodied, so each call allocates a new template. The first argument is the key and
    /// the lambda is the validation delegate, which reads values and records errors through the
    /// context. The error text is fetched from the localizer when validation runs, not when the
    /// template is built.
    /// </summary>
    public ConfigurationTemplate CreateForAgentDesktop() =>
        new(ConfigurationKey.AgentDesktop, context =>
        {
            // The check fires only when the icon setting parses as true; an absent, blank or
            // unparsable value reads as null and does not equal true. For example, icon "true"
            // with address "  " adds one error under AgentServiceDeskAddress, while icon "false"
            // with no address adds none.
            if (context.GetConfigurationValue<bool>("AgentServiceDeskDesktopIconEnabled") == true && string.IsNullOrWhiteSpace(context.GetConfigurationValue("AgentServiceDeskAddress")))
                context.AddError("AgentServiceDeskAddress", $"{localizer["The field {0} is required!"]}");
        })
        {
            // Top-level categories in listed order: General and IT infrastructure management are
            // untagged, ServiceDesk and Remote management are tagged AgentUser, and Modules is
            // tagged AgentComputer.
            Categories = new List<ConfigurationCategoryTemplate>
            {
                new(Trans("Ogólna", "General", "Allgemein"))
                {
                    // In the AgentDesktop_User template, General itself stays because it is
                    // untagged. Its child User graphical interface (AgentUser) is kept, and
                    // Worktime (AgentComputer) is removed.
                    Children = new List<ConfigurationCategoryTemplate>
                    {
                        new(Trans("Interfejs użytkownika", "User graphical interface", "Grafische Benutzeroberfläche"), ConfigurationCategoryTemplateTag.AgentUser)
                        {
                            // Each attribute is built from its configuration key. Validation looks
                            // values up by that string, as it does with
                            // AgentServiceDeskDesktopIconEnabled below. Name only supplies the
                            // translated label.
                            Attributes = new List<ConfigurationAttributeTemplate>
                            {
                                new("AgentGeneralUIEnabled")
                                {
                                    // Trans takes the Polish text first, then English, then
                                    // German, and passes them to Translation.Create in a different
                                    // order.
                                    Name = Trans("Włączony", "Enabled", "Ermöglicht")
                                },
                                new("AgentGeneralUIStartupNotification")
                                {
                                    Name = Trans("Powiadomienie o starcie agenta", "Agent start notification", "Benachrichtigung über den Start des Agenten")
                                },
                                new("AgentGeneralChatEnabled")
                                {
                                    Name = Trans("Czat z użytkownikiem", "Chat with user", "Chat mit dem Benutzer")
                                }
                            }
                        },
                        new(Trans("Czas działania", "Worktime", "Arbeitszeit"), ConfigurationCategoryTemplateTag.AgentComputer)
                        {
                            Attributes = new List<ConfigurationAttributeTemplate>
                            {
                                new("AgentGeneralWorktimeAutomaticRestartEnabled")
                                {
                                    // The restart and shutdown settings are separate keys. The
                                    // validation delegate has no rule tying the enabled flags to
                                    // their interval or time values.
                                    Name = Trans("Automatyczny restart", "Automatic restart", "Automatischer Neustart")
                                },
                                new("AgentGeneralWorktimeAutomaticRestartInterval")
                                {
                                    Name = Trans("Interwał automatycznego restartu [dni]", "Automatic restart interval [days]","Automatisches Neustartintervall [Tage]")
                                },
                                new("AgentGeneralWorktimeAutomaticRestartTime")
                                {
                                    Name = Trans("Czas automatycznego restartu", "Automatic restart time", "Automatische Neustartzeit")
                                },
                                new("AgentGeneralWorktimeAutomaticShutdownEnabled")
                                {
                                    Name = Trans("Automatyczne wyłączanie komputera", "Automatic shutdown", "Automatische Abschaltung")
                                },
                                new("AgentGeneralWorktimeAutomaticShutdownTime")
                                {
                                    Name = Trans("Czas automatycznego wyłączenia", "Automatic shutdown time", "Automatische Abschaltzeit")
                                }
                            }
                        },
                    }
                },
                new(Trans("Zarządzanie infrastruktura IT", "IT infrastructure management", "IT-Infrastrukturmanagement"))
                {
                    Children = new List<ConfigurationCategoryTemplate>
                    {
                        new(Trans("Skan sprzętu", "Hardware scan", "Hardware-Scan"), ConfigurationCategoryTemplateTag.AgentComputer)
                        {
                            // Hardware scan and Software scan are tagged AgentComputer, so the
                            // user template drops both and keeps only System processes scan under
                            // this parent.
                            Attributes = new List<ConfigurationAttributeTemplate>
                            {
                                new("AgentManagementHardwareScanInterval")
                                {
                                    // The unit exists only in the label: this interval is labelled
                                    // in days, while the process scan interval is labelled in
                                    // seconds.
                                    Name = Trans("Interwał [dni]", "Interval [days]", "Intervall [Tage]")
                                },
                                new("AgentManagementHardwareScanTime")
                                {
                                    Name = Trans("Czas", "Time", "Zeit")
                                }
                            }
                        },
                        new(Trans("Skan oprogramowania", "Software scan", "Software-Scan"), ConfigurationCategoryTemplateTag.AgentComputer)
                        {
                            Attributes = new List<ConfigurationAttributeTemplate>
                            {
                                new("AgentManagementSoftwareScanInterval")
                                {
                                    // These labels match the hardware scan pair word for word;
                                    // only the keys tell the two apart.
                                    Name = Trans("Interwał [dni]", "Interval [days]", "Intervall [Tage]")
                                },
                                new("AgentManagementSoftwareScanTime")
                                {
                                    Name = Trans("Czas", "Time", "Zeit")
                                }
                            }
                        },
                        new(Trans("Skan procesów systemowych", "System processes scan", "Scan von Systemprozessen"), ConfigurationCategoryTemplateTag.AgentUser)
                        {
                            Attributes = new List<ConfigurationAttributeTemplate>
                            {
                                new("AgentManagementProcessScanEnabled")
                                {
                                    // This category survives the user filter because it carries
                                    // the AgentUser tag, even though its parent is untagged.
                                    Name = Trans("Włączony", "Enabled", "Ermöglicht")
                                },
                                new("AgentManagementProcessScanInterval")
                                {
                                    Name = Trans("Interwał [sekundy]", "Interval [seconds]", "Intervall [Sekunden]")
                                },
                                new("AgentManagementProcessScanBlackList")
                                {
                                    Name = Trans("Czarna lista", "Blacklist", "Schwarze Liste")
                                },
                            }
                        }
                    }
                },
                new(Trans("ServiceDesk", "ServiceDesk", "ServiceDesk"), ConfigurationCategoryTemplateTag.AgentUser)
                {
                    Children = new List<ConfigurationCategoryTemplate>
                    {
                        new(Trans("", "", ""))
                        {
                            // This child category is untagged, so it passes the user filter under
                            // its AgentUser parent. AgentServiceDeskDesktopIconEnabled and
                            // AgentServiceDeskAddress here are the two keys the validation
                            // delegate reads. AgentServiceDeskAddress is the only attribute marked
                            // CanOverride = false, yet the user template still keeps it, because
                            // the filter works on categories and not on attributes.
                            Attributes = new List<ConfigurationAttributeTemplate>
                            {
                                new("AgentServiceDeskDesktopIconEnabled")
                                {
                                    Name = Trans("Tworzenie ikony skrótu na pulpicie", "Create desktop icon", "Desktop Icon erstellen")
                                },
                                new("AgentServiceDeskAddress")
                                {
                                    CanOverride = false,
                                    Name = Trans("Adres portalu", "Servicedesk website address", "Adresse der Servicedesk-Website"),
                                },
                                new("AgentServiceDeskDesktopIconName")
                                {
                                    Name = Trans("Nazwa ikony", "Icon name", "Name des Desktop-Symbols"),
                                },
                                new("AgentServiceDeskDesktopIconAutoLogin")
                                {
                                    Name = Trans("Automatyczne logowanie", "Automatic login", "Automatische Anmeldung"),
                                }
                            }
                        },
                    }
                },
                new (Trans("Zdalne operacje", "Remote management", "Fernverwaltung"), ConfigurationCategoryTemplateTag.AgentUser)
                {
                    Children = new List<ConfigurationCategoryTemplate>
                    {
                        new (Trans("Podgląd pulpitu", "Desktop preview", "Desktop-Vorschau"))
                        {
                            // All Remote management children are untagged, so the user template
                            // keeps this whole subtree.
                            Attributes = new List<ConfigurationAttributeTemplate>
                            {
                                new("AgentRemoteManagementDesktopPreviewEnabled")
                                {
                                    Name = Trans("Zezwalaj na podgląd pulpitu", "Allow desktop preview", "Desktop-Vorschau zulassen")
                                },
                                new("AgentRemoteManagementDesktopPreviewConfirmation")
                                {
                                    Name = Trans("Potwierdzenie podglądu pulpitu", "Desktop preview confirmation", "Bestätigung der Desktop-Vorschau")
                                }
                            }
                        },
                        new (Trans("Zdalny pulpit (VNC)", "Remote desktop (VNC)", "Remotedesktop (VNCS)"))
                        {
                            Attributes = new List<ConfigurationAttributeTemplate>
                            {
                                new("AgentRemoteManagementVNCShowIcon")
                                {
                                    Name = Trans("Pokazuj ikonę VNC", "Show VNC icon", "VNC-Symbol anzeigen")
                                }
                            }
                        },
                        new (Trans("Windows Remote Assistance (MSRA)", "Windows Remote Assistance (MSRA)", "Windows Remote Assistance (MSRA)"))
                        {
                            Attributes = new List<ConfigurationAttributeTemplate>
                            {
                                new("AgentRemoteManagementMsraEnabled")
                                {
                                    // MSRA, file transfer and MSI installation each pair an
                                    // enabled switch with a confirmation key. No validation rule
                                    // links the two keys in any pair.
                                    Name = Trans("Włączony", "Enabled", "Ermöglicht")
                                },
                                new("AgentRemoteManagementMsraInvitationGenerationConfirmation")
                                {
                                    Name = Trans("Potwierdzenie generowania zaproszenia", "Confirm invitation file generation", "Bestätigen Sie die Erstellung der Einladungsdatei")
                                }
                            }
                        },
                        new (Trans("Transfer plików", "File transfer", "Datei Übertragung"))
                        {
                            Attributes = new List<ConfigurationAttributeTemplate>
                            {
                                new("AgentRemoteManagementFileTransferEnabled")
                                {
                                    Name = Trans("Włączony", "Is on", "Aktiviert")
                                },
                                new("AgentRemoteManagementFileTransferConfirmation")
                                {
                                    Name = Trans("Potwierdzenie", "Require confirmation", "Bestätigung erforderlich")
                                }
                            }
                        },
                        new (Trans("Instalacja MSI", "MSI Installation", "MSI-Installation"))
                        {
                            Attributes = new List<ConfigurationAttributeTemplate>
                            {
                                new("AgentRemoteManagementMsiInstallationEnabled")
                                {
                                    Name = Trans("Włączony", "Is on", "Aktiviert")
                                },
                                new("AgentRemoteManagementMsiInstallationConfirmation")
                                {
                                    Name = Trans("Potwierdzenie", "Require confirmation", "Bestätigung erforderlich")
                                }
                            }
                        },
                        new (Trans("Zdalne komendy", "Remote commands", "Remote-Befehle"))
                        {
                            Attributes = new List<ConfigurationAttributeTemplate>
                            {
                                new("AgentRemoteManagementRemoteCommandLineEnabled")
                                {
                                    Name = Trans("Włączony", "Enabled", "Ermöglicht")
                                }
                            }
                        },
                    }
                },
                new(Trans("Moduły", "Modules", "Module"), ConfigurationCategoryTemplateTag.AgentComputer)
                {
                    Children = new List<ConfigurationCategoryTemplate>
                    {
                        new (Trans("Zdalna autoryzacja domenowa (Negotiate)", "Remote domain authorization (Negotiate)", "Remote-Domänenautorisierung (Aushandeln)"))
                        {
                            // Modules is tagged AgentComputer, so neither this category nor
                            // Network scanning appears in the AgentDesktop_User template. Only
                            // these authentication server attributes carry a DefaultValue, and
                            // every default is a string, including the port "5000".
                            Attributes = new List<ConfigurationAttributeTemplate>
                            {
                                new("AgentModulesAuthenticationServerEnabled")
                                {
                                    // Description is a second Translation next to Name. It is set
                                    // only here, on the supported domains attribute and on the
                                    // network scanner switch.
                                    Name = Trans("Włączony", "Enabled", "Ermöglicht"),
                                    Description = Trans("Uruchamia serwer WWW z autoryzacją domenową ze schematem typu Negotiate, pozwala na automatyczną autoryzację w Pelbefen użytkowników z dowolnej domeny oraz z wielu domen.", "It starts a web server with domain authorization with a Negotiate scheme, and allows for automatic authorization in Pelbefen of users from any domain and from multiple domains.", "Es startet einen Webserver mit Domänenautorisierung mit einem Negotiate-Schema und ermöglicht die automatische Autorisierung von Benutzern aus jeder Domäne und aus mehreren Domänen in Pelbefen.")
                                },
                                new("AgentModulesAuthenticationServerBaseAddress")
                                {
                                    Name = Trans("Adres bazowy", "Base address", "Basisadresse"),
                                    DefaultValue = "http://myAuthenticationServer.com"
                                },
                                new("AgentModulesAuthenticationServerPort")
                                {
                                    Name = Trans("Numer portu", "Port number", "Port-Nummer"),
                                    DefaultValue = "5000"
                                },
                                new("AgentModulesAuthenticationServerSupportedDomains")
                                {
                                    Name = Trans("Dozwolone domeny", "Allowed domains", "Erlaubte Domänen"),
                                    Description = Trans("Wartości oddzielone średnikiem", "Values \u200B\u200Bseparated by a semicolon", "Durch ein Semikolon getrennte Werte"),
                                    DefaultValue = "AzzureAD"
                                },
                            }
                        },
                        new (Trans("Skanowanie sieci", "Network scanning", "Netzwerkscan"))
                        {
                            Attributes = new List<ConfigurationAttributeTemplate>
                            {
                                new("AgentModulesNetworkScannerEnabled")
                                {
                                    // The scanned networks attribute below has no description and
                                    // no default, so this template does not fix the format of its
                                    // value.
                                    Name = Trans("Włączony", "Enabled", "Ermöglicht"),
                                    Description = Trans("Umożliwia skanowanie sieci przez agenta.","Allows agent to scan the network", "Ermöglicht dem Agenten, das Netzwerk zu scannen.")
                                },
                                new("AgentModulesNetworkScannerNetworks")
                                {
                                    Name = Trans("Skanowane sieci", "Scanned networks", "Gescannte Netzwerke")
                                }
                            }
                        }
                    }
                }
            }
        };
    /// <summary>
    /// Spanish falls back to English when es is null. fr and vi pass through as given, and nl
    /// defaults to an empty string rather than null. Translation.Create receives a leading empty
    /// string and then en before pl.
    /// </summary>
    public static Translation Trans(string pl, string en, string de, string? es = null, string? fr = null, string? vi = null, string nl = "")
        => Translation.Create("", en, pl, de, es ?? en, fr, vi, nl);
}
