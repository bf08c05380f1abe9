/*
 * Dialog for editing the address-to-greeting list and for viewing the license text and logo. The
 * grid is filled from GreetingStore.Load when the form is built. Nothing is written until Save &
 * close validates every row and passes the result to GreetingStore.Save. The license tab reads its
 * text and logo again from BrandingFiles whenever it is selected, swapping out and disposing the
 * old image. The form owns the logo image and the dialog icon and releases both in Dispose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OutlookGreetingAddinVsto
{
    internal sealed class GreetingManagerForm : Form
    {
        private readonly DataGridView _grid;
        private readonly RichTextBox _licenseText;
        private readonly PictureBox _logoBox;
        private readonly Icon _dialogIcon;

        internal GreetingManagerForm()
        {
            Text = "Auto-Anrede – Anreden verwalten";
            StartPosition = FormStartPosition.CenterScreen;
            MinimumSize = new Size(760, 430);
            Size = new Size(900, 560);
            Font = new Font("Segoe UI", 9F);

            // The icon is kept in a field because the form must dispose it. A null result leaves
            // the default icon in place.
            _dialogIcon = BrandingFiles.LoadDialogIcon();
            if (_dialogIcon != null)
            {
                Icon = _dialogIcon;
            }

            var tabs = new TabControl
            {
                Dock = DockStyle.Fill,
                Padding = new Point(18, 6)
            };

            var greetingsTab = new TabPage("Anreden")
            {
                Padding = new Padding(0),
                UseVisualStyleBackColor = true
            };
            var licenseTab = new TabPage("Lizenz")
            {
                Padding = new Padding(12),
                UseVisualStyleBackColor = true
            };

            // Columns are defined by hand, with AutoGenerateColumns off. SaveAndClose reads cells
            // by the column Name values "Email" and "Greeting". The trailing new-entry row stays
            // in the grid and is skipped when saving.
            _grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = true,
                AllowUserToDeleteRows = true,
                AutoGenerateColumns = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = true,
                BackgroundColor = SystemColors.Window,
                BorderStyle = BorderStyle.Fixed3D,
                AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing,
                ColumnHeadersHeight = 34
            };
            _grid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Email",
                HeaderText = "E-Mail-Adresse",
                Width = 290
            });
            _grid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Greeting",
                HeaderText = "Begrüßung",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                MinimumWidth = 300
            });

            var bottom = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 80,
                Padding = new Padding(12, 8, 12, 10)
            };
            var delete = new Button { Text = "Markierte löschen", AutoSize = true };
            var save = new Button { Text = "Speichern && schließen", AutoSize = true };
            var cancel = new Button { Text = "Abbrechen", AutoSize = true };
            var path = new Label
            {
                AutoSize = true,
                ForeColor = SystemColors.GrayText,
                Text = "Speicherort: " + GreetingStore.FilePath
            };
            bottom.Controls.Add(path);
            bottom.Controls.Add(delete);
            bottom.Controls.Add(save);
            bottom.Controls.Add(cancel);
            // Controls are positioned only here, so the two right-hand buttons follow the panel's
            // right edge on every resize. Cancel is placed before save because save's position is
            // computed from cancel.Left.
            bottom.Resize += delegate
            {
                path.Location = new Point(12, 10);
                delete.Location = new Point(12, 40);
                cancel.Location = new Point(bottom.ClientSize.Width - cancel.Width - 12, 38);
                save.Location = new Point(cancel.Left - save.Width - 8, 38);
            };
            // Only selected rows are removed, and the empty new-entry row is never removed.
            // Removal changes only the grid, and the file is untouched until saving.
            delete.Click += delegate
            {
                foreach (DataGridViewRow row in _grid.SelectedRows)
                {
                    if (!row.IsNewRow)
                    {
                        _grid.Rows.Remove(row);
                    }
                }
            };
            // Closing without saving discards every edit made in the grid.
            cancel.Click += delegate { Close(); };
            save.Click += SaveAndClose;

            // The grid is added before the bottom panel. Docking then gives the panel its strip at
            // the bottom first, and the Fill grid takes the remaining space.
            greetingsTab.Controls.Add(_grid);
            greetingsTab.Controls.Add(bottom);

            var licenseLayout = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                ColumnCount = 2,
                RowCount = 1,
                Margin = Padding.Empty,
                Padding = Padding.Empty
            };
            // The first column is fixed at 150 pixels to hold the 130-pixel logo panel. The text
            // box takes all remaining width.
            licenseLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150));
            licenseLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            licenseLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));

            _logoBox = new PictureBox
            {
                Width = 130,
                Height = 130,
                SizeMode = PictureBoxSizeMode.Zoom,
                Location = new Point(0, 0),
                Margin = new Padding(0)
            };
            var versionLabel = new Label
            {
                Text = "v1.0.0",
                Font = new Font("Segoe UI", 8F),
                ForeColor = SystemColors.GrayText,
                TextAlign = ContentAlignment.MiddleCenter,
                AutoSize = false,
                Width = 130,
                Height = 20,
                Location = new Point(0, 132)
            };
            var brandPanel = new Panel
            {
                Width = 130,
                Height = 156,
                Anchor = AnchorStyles.Top | AnchorStyles.Left,
                Margin = new Padding(0)
            };
            brandPanel.Controls.Add(_logoBox);
            brandPanel.Controls.Add(versionLabel);

            _licenseText = new RichTextBox
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                WordWrap = true,
                DetectUrls = false,
                ScrollBars = RichTextBoxScrollBars.Vertical,
                BackColor = SystemColors.Window,
                BorderStyle = BorderStyle.FixedSingle,
                Margin = new Padding(0)
            };

            licenseLayout.Controls.Add(brandPanel, 0, 0);
            licenseLayout.Controls.Add(_licenseText, 1, 0);
            licenseTab.Controls.Add(licenseLayout);

            tabs.TabPages.Add(greetingsTab);
            tabs.TabPages.Add(licenseTab);
            // Reloading on every selection picks up changed license or logo files without
            // reopening the dialog.
            tabs.Selected += delegate(object sender, TabControlEventArgs e)
            {
                if (ReferenceEquals(e.TabPage, licenseTab))
                {
                    ReloadLicenseTab();
                }
            };

            Controls.Add(tabs);
            // Enter and Escape map to save and cancel through the form's accept and cancel
            // buttons.
            AcceptButton = save;
            CancelButton = cancel;

            // Entries arrive from GreetingStore.Load already normalized and sorted by address. A
            // read error there yields an empty grid.
            foreach (var entry in GreetingStore.Load())
            {
                _grid.Rows.Add(entry.Email, entry.Greeting);
            }

            ReloadLicenseTab();
        }

        /// <summary>
        /// The new logo is assigned before the old image is disposed, so the PictureBox is never
        /// left holding a disposed image.
        /// </summary>
        private void ReloadLicenseTab()
        {
            _licenseText.Text = BrandingFiles.LoadLicenseText();
            _licenseText.SelectionStart = 0;
            _licenseText.SelectionLength = 0;
            var previous = _logoBox.Image;
            _logoBox.Image = BrandingFiles.LoadLogo();
            if (previous != null) previous.Dispose();
        }

        /// <summary>
        /// The logo is detached before it is disposed. The icon is released only after base.Dispose
        /// has torn down the form that shows it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && _logoBox != null && _logoBox.Image != null)
            {
                var img = _logoBox.Image;
                _logoBox.Image = null;
                img.Dispose();
            }
            base.Dispose(disposing);
            if (disposing && _dialogIcon != null)
            {
                _dialogIcon.Dispose();
            }
        }

        /// <summary>
        /// Builds the list from the grid rows. Rows empty in both cells are skipped. A row with
        /// only one cell filled, or a duplicate address, stops the save with a warning and keeps
        /// the dialog open with nothing written.
        /// </summary>
        private void SaveAndClose(object sender, EventArgs e)
        {
            var entries = new System.Collections.Generic.List<GreetingEntry>();
            var seen = new System.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (DataGridViewRow row in _grid.Rows)
            {
                if (row.IsNewRow)
                {
                    continue;
                }

                var email = Convert.ToString(row.Cells["Email"].Value)?.Trim();
                var greeting = Convert.ToString(row.Cells["Greeting"].Value)?.Trim();

                if (string.IsNullOrWhiteSpace(email) && string.IsNullOrWhiteSpace(greeting))
                {
                    continue;
                }

                if (string.IsNullOrWhiteSpace(email) || string.IsNullOrWhiteSpace(greeting))
                {
                    MessageBox.Show(
                        "Bitte in jeder verwendeten Zeile E-Mail-Adresse und Begrüßung ausfüllen.",
                        "Anreden",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                var normalized = GreetingStore.Normalize(email);
                if (!seen.Add(normalized))
                {
                    MessageBox.Show(
                        "Die E-Mail-Adresse „" + email + "“ ist doppelt vorhanden.",
                        "Anreden",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                entries.Add(new GreetingEntry { Email = normalized, Greeting = greeting });
            }

            // On success the dialog closes. If GreetingStore.Save throws, the error is logged and
            // shown, and the dialog stays open with the edits intact.
            try
            {
                GreetingStore.Save(entries);
                Close();
            }
            catch (Exception ex)
            {
                Logger.Error("Anredenliste konnte nicht gespeichert werden.", ex);
                MessageBox.Show(
                    "Speichern fehlgeschlagen:\r\n" + ex.Message,
                    "Anreden",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
    }
}
