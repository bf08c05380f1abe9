/*
 * Resolves the add-in's install folder and loads the license text, logo and dialog icon from it.
 * InstallDirectory tries the folder of the manifest recorded under the Outlook add-in registry key
 * first, then a fixed folder under local application data if it exists, then the executing
 * assembly's folder, and finally the app domain base directory. The path properties recompute
 * InstallDirectory on every read, so each load consults the registry again. The loaders catch
 * exceptions, log them, and return null or a readable message instead of throwing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using Microsoft.Win32;

namespace OutlookGreetingAddinVsto
{
    internal static class BrandingFiles
    {
        /// <summary>
        /// Relative to HKEY_CURRENT_USER and opened read-only by
        /// TryGetInstallDirectoryFromRegistry.
        /// </summary>
        private const string AddinRegistryPath = @"Software\Microsoft\Office\Outlook\Addins\OutlookGreetingAddinVsto";

        internal static string InstallDirectory
        {
            get
            {
                string registryPath = TryGetInstallDirectoryFromRegistry();
                if (!string.IsNullOrWhiteSpace(registryPath))
                {
                    return registryPath;
                }

                string localApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                if (!string.IsNullOrWhiteSpace(localApplicationData))
                {
                    // Used only when the folder actually exists; otherwise resolution falls
                    // through to the assembly location.
                    string knownClickOncePath = Path.Combine(localApplicationData, "OutlookGreetingAddin", "app");
                    if (Directory.Exists(knownClickOncePath))
                    {
                        return knownClickOncePath;
                    }
                }

                // An empty or unusable assembly location can make GetDirectoryName throw or return
                // null; the empty catch lets the base-directory fallback apply in both cases.
                try
                {
                    string assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    if (!string.IsNullOrWhiteSpace(assemblyPath))
                    {
                        return assemblyPath;
                    }
                }
                catch
                {
                }

                return AppDomain.CurrentDomain.BaseDirectory;
            }
        }

        /// <summary>
        /// ClickOnce kann in versionierte Unterordner installieren, daher wird der echte Installationspfad
        /// bevorzugt aus dem Outlook-Add-In-Registrierungsschlüssel gelesen.
        /// </summary>
        private static string TryGetInstallDirectoryFromRegistry()
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AddinRegistryPath, false))
                {
                    if (key == null)
                    {
                        return null;
                    }

                    string manifest = Convert.ToString(key.GetValue("Manifest"));
                    if (string.IsNullOrWhiteSpace(manifest))
                    {
                        return null;
                    }

                    int separatorIndex = manifest.IndexOf('|');
                    if (separatorIndex >= 0)
                    {
                        manifest = manifest.Substring(0, separatorIndex);
                    }

                    if (Uri.TryCreate(manifest, UriKind.Absolute, out Uri manifestUri) && manifestUri.IsFile)
                    {
                        string directory = Path.GetDirectoryName(manifestUri.LocalPath);
                        if (!string.IsNullOrWhiteSpace(directory) && Directory.Exists(directory))
                        {
                            return directory;
                        }
                    }

                    // Second attempt for a rooted plain path, reached when the URI parse fails, is
                    // not a file URI, or its directory does not exist.
                    if (Path.IsPathRooted(manifest))
                    {
                        string directory = Path.GetDirectoryName(manifest);
                        if (!string.IsNullOrWhiteSpace(directory) && Directory.Exists(directory))
                        {
                            return directory;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any registry or path error is logged and turned into null, so InstallDirectory
                // moves on to its next fallback.
                Logger.Error("Installationspfad konnte nicht aus der Outlook-Registrierung gelesen werden.", ex);
            }

            return null;
        }

        internal static string LicensePath
        {
            // Each access re-resolves InstallDirectory, so LoadLicenseText may resolve it more
            // than once per call.
            get { return Path.Combine(InstallDirectory, "LICENSE.txt"); }
        }

        internal static string LogoPath
        {
            get { return Path.Combine(InstallDirectory, "logo.png"); }
        }

        internal static string DialogIconPath
        {
            get { return Path.Combine(InstallDirectory, "dialog-icon.ico"); }
        }

        /// <summary>
        /// Never returns null: either the file contents read as UTF-8 or a German message
        /// explaining why the file is missing or unreadable.
        /// </summary>
        internal static string LoadLicenseText()
        {
            try
            {
                if (!File.Exists(LicensePath))
                {
                    return "Die Lizenzdatei LICENSE.txt wurde nicht gefunden.";
                }

                return File.ReadAllText(LicensePath, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                Logger.Error("Lizenzdatei konnte nicht gelesen werden.", ex);
                return "Die Lizenzdatei LICENSE.txt konnte nicht gelesen werden.\r\n\r\n" + ex.Message;
            }
        }

        internal static Image LoadLogo()
        {
            try
            {
                if (!File.Exists(LogoPath))
                {
                    return null;
                }

                // FileShare.ReadWrite allows opening the logo even while another process holds it
                // open for writing.
                using (FileStream stream = new FileStream(LogoPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (Image image = Image.FromStream(stream))
                {
                    // Copying into a new Bitmap detaches the result from the stream, which GDI+
                    // needs kept open for an image created by FromStream but which is disposed
                    // here; the caller owns the returned bitmap.
                    return new Bitmap(image);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Firmenlogo konnte nicht geladen werden.", ex);
                return null;
            }
        }

        internal static Icon LoadDialogIcon()
        {
            try
            {
                if (!File.Exists(DialogIconPath))
                {
                    return null;
                }

                using (FileStream stream = new FileStream(DialogIconPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (Icon icon = new Icon(stream))
                {
                    // The clone outlives the disposal of the stream and the original icon; the
                    // caller owns and should dispose it.
                    return (Icon)icon.Clone();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Dialog-Icon konnte nicht geladen werden.", ex);
                return null;
            }
        }
    }
}
