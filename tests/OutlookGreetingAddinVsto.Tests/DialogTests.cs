/*
 * Tests the greeting manager dialog and the branding files it shows. The dialog is driven through
 * WinForms: a Timer started before a blocking call ticks inside the modal message loop, finds the
 * open form, and clicks or closes it, so the test can go on once the call returns. Saved() reads
 * the store back, so each test checks what a click actually wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using OutlookStandIn;
using Xunit;

namespace OutlookGreetingAddinVsto.Tests
{
    public class DialogTests : IsolatedTest
    {
        private const string AddinKey = @"Software\Microsoft\Office\Outlook\Addins\OutlookGreetingAddinVsto";

        private static readonly string AddinFolder = Path.GetDirectoryName(typeof(GreetingRibbon).Assembly.Location);

        private static IEnumerable<Control> All(Control parent)
        {
            // Walks depth-first, each control before its children, so every nested control of the
            // form is reached.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        private static Button Button(Form form, string text)
        {
            // Single throws when no button, or more than one, has this text. In WinForms text, &&
            // shows as a single &.
            return All(form).OfType<Button>().Single(b => b.Text == text);
        }

        private static IEnumerable<string> Saved()
        {
            return GreetingStore.Load().Select(e => e.Email + "=" + e.Greeting);
        }

        /// <summary>
        /// Clicks the button and closes each message box titled "Anreden" it shows; returns how many.
        /// </summary>
        private static int ClickAnswering(Button button)
        {
            // The Timer ticks on the UI thread. While a box blocks PerformClick, its message loop
            // keeps the timer running, so each tick closes the boxes open at that moment. A click
            // that shows no box returns at once and the count stays 0.
            int boxes = 0;
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    // ToList copies the matches first, because closing a form changes
                    // Application.OpenForms while it is being walked.
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Anreden").ToList())
                    {
                        boxes++;
                        box.Close();
                    }
                };
                timer.Start();
                button.PerformClick();
            }
            return boxes;
        }

        [Fact]
        public void ManageGreetings_SavesTheEditedRowsWithItsOwnButton()
        {
            Greetings("anna@firma.de", "Hallo Anna,");
            bool stayedOpen = true;
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    // Stopped at once so the tick runs only once; it runs inside the dialog opened
                    // by OnManageGreetings below.
                    timer.Stop();
                    var form = Application.OpenForms.OfType<GreetingManagerForm>().Single();
                    var grid = All(form).OfType<DataGridView>().Single();
                    // Saving must strip the padding and upper case here and must drop the blank
                    // row that follows.
                    grid.Rows.Add(" Bob@Firma.DE ", "  Lieber Bob,  ");
                    grid.Rows.Add("", " ");
                    Button(form, "Speichern && schließen").PerformClick();
                    // Read before Close, because the save button itself must hide the form. Close
                    // then makes sure the call that opened the dialog returns even if saving
                    // failed.
                    stayedOpen = form.Visible;
                    form.Close();
                };
                timer.Start();
                new GreetingRibbon().OnManageGreetings(new RibbonControl());
            }

            Assert.False(stayedOpen);
            Assert.Equal(new[] { "anna@firma.de=Hallo Anna,", "bob@firma.de=Lieber Bob," }, Saved());
        }

        [Fact]
        public void Save_RefusesAHalfFilledRowOrAnAddressTwiceAndCancelSavesNothing()
        {
            Greetings("anna@firma.de", "Hallo Anna,");
            using (var form = new GreetingManagerForm())
            {
                // Shown without blocking, so the clicks below run their handlers straight away.
                form.Show();
                var grid = All(form).OfType<DataGridView>().Single();
                var save = Button(form, "Speichern && schließen");

                // A row with an address but a blank greeting must be refused with exactly one box.
                int row = grid.Rows.Add("bob@firma.de", " ");
                Assert.Equal(1, ClickAnswering(save));
                Assert.True(form.Visible);

                grid.Rows[row].SetValues(" ANNA@Firma.de", "Hi,");
                Assert.Equal(1, ClickAnswering(save));
                Assert.True(form.Visible);
                Assert.Equal(new[] { "anna@firma.de=Hallo Anna," }, Saved());

                grid.Rows[row].SetValues("bob@firma.de", "Lieber Bob,");
                // Cancel hides the form even though the row is now valid, and nothing from the row
                // is saved.
                Button(form, "Abbrechen").PerformClick();
                Assert.False(form.Visible);
            }
            Assert.Equal(new[] { "anna@firma.de=Hallo Anna," }, Saved());
        }

        [Fact]
        public void LicenseTab_ShowsTheLicenceLogoAndVersionFromTheAddinsFolder()
        {
            using (var form = new GreetingManagerForm())
            {
                form.Show();
                Assert.Equal(File.ReadAllText(Path.Combine(AddinFolder, "LICENSE.txt")), All(form).OfType<RichTextBox>().Single().Text);
                Assert.NotNull(All(form).OfType<PictureBox>().Single().Image);
                Assert.Contains(All(form), c => c is Label && c.Text == "v1.0.0");
            }
        }

        [Fact]
        public void InstallDirectory_TakesTheRegistryManifestThenTheLocalAppFolderThenTheAddinsFolder()
        {
            string appFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OutlookGreetingAddin", "app");
            // The local app data folder must lie under Root, so creating it here touches only the
            // test's own folder tree.
            Assert.StartsWith(Root, appFolder);
            // With no app folder and no registry value, the folder of the add-in's assembly is
            // used.
            Assert.Equal(AddinFolder, BrandingFiles.InstallDirectory);

            Directory.CreateDirectory(appFolder);
            try
            {
                // The app folder wins as soon as it exists, even when empty. The license text is
                // then the not-found message and the logo is null.
                Assert.Equal(appFolder, BrandingFiles.InstallDirectory);
                Assert.Equal("Die Lizenzdatei LICENSE.txt wurde nicht gefunden.", BrandingFiles.LoadLicenseText());
                Assert.Null(BrandingFiles.LoadLogo());

                string manifest = Path.Combine(Root, "install", "OutlookGreetingAddinVsto.vsto");
                Directory.CreateDirectory(Path.GetDirectoryName(manifest));
                using (var key = Registry.CurrentUser.CreateSubKey(AddinKey))
                {
                    // A file URI and a plain path, each with the |vstolocal suffix, must both lead
                    // to the manifest's folder.
                    foreach (string value in new[] { new Uri(manifest).AbsoluteUri + "|vstolocal", manifest + "|vstolocal" })
                    {
                        key.SetValue("Manifest", value);
                        Assert.Equal(Path.GetDirectoryName(manifest), BrandingFiles.InstallDirectory);
                    }

                    // A web address is not a local folder, so the lookup falls back to the app
                    // folder.
                    key.SetValue("Manifest", "https://example.com/OutlookGreetingAddinVsto.vsto|vstolocal");
                    Assert.Equal(appFolder, BrandingFiles.InstallDirectory);
                }
            }
            finally
            {
                // false keeps DeleteSubKeyTree from throwing if the key is gone. Directory.Delete
                // succeeds only on an empty folder, and nothing was written into this one.
                Registry.CurrentUser.DeleteSubKeyTree(AddinKey, false);
                Directory.Delete(appFolder);
            }
        }
    }
}
