/*
 * Supplies Outlook's ribbon markup, an "Anreden" tab with one button, and handles that button by
 * opening GreetingManagerForm modally. The class is COM-visible because Office calls it by the
 * names given in the markup.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace OutlookGreetingAddinVsto
{
    [ComVisible(true)]
    public sealed class GreetingRibbon : Microsoft.Office.Core.IRibbonExtensibility
    {
        /// <summary>
        /// The same markup is returned for every ribbonID, so the tab appears in each ribbon that
        /// asks for it. onAction names OnManageGreetings, which Office calls by name, so renaming
        /// one means renaming the other.
        /// </summary>
        public string GetCustomUI(string ribbonID)
        {
            try
            {
                return
                    "<?xml version='1.0' encoding='UTF-8'?>\r\n" +
                    "<customUI xmlns='http://schemas.microsoft.com/office/2009/07/customui'>\r\n" +
                    "  <ribbon>\r\n" +
                    "    <tabs>\r\n" +
                    "      <tab id='OutlookGreetingTab' label='Anreden'>\r\n" +
                    "        <group id='OutlookGreetingGroup' label='Auto-Anrede'>\r\n" +
                    "          <button id='ManageGreetingsButton'\r\n" +
                    "                  label='Anreden verwalten'\r\n" +
                    "                  size='large'\r\n" +
                    "                  onAction='OnManageGreetings'\r\n" +
                    "                  imageMso='AddressBook'\r\n" +
                    "                  screentip='Anreden verwalten'\r\n" +
                    "                  supertip='E-Mail-Adressen und die dazugehörigen Begrüßungen verwalten.' />\r\n" +
                    "        </group>\r\n" +
                    "      </tab>\r\n" +
                    "    </tabs>\r\n" +
                    "  </ribbon>\r\n" +
                    "</customUI>";
            }
            catch (Exception ex)
            {
                Logger.Error("Ribbon konnte nicht erzeugt werden.", ex);
                return null;
            }
        }

        /// <summary>
        /// The using block disposes the form after ShowDialog returns. Any failure to build or show
        /// the form is logged and reported to the user together with the log file path.
        /// </summary>
        public void OnManageGreetings(Microsoft.Office.Core.IRibbonControl control)
        {
            try
            {
                using (var form = new GreetingManagerForm())
                {
                    form.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Verwaltungsfenster konnte nicht geöffnet werden.", ex);
                MessageBox.Show(
                    "Das Fenster 'Anreden verwalten' konnte nicht geöffnet werden.\r\n\r\nDetails stehen in:\r\n" + Logger.FilePath,
                    "Anreden",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
    }
}
