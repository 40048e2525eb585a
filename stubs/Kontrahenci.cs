// Stand-in for the host's SelroTro.Kontrahenci library: its contractor picker, listing the
// contractors of the stand-in store.
using SelroTro.ObiektyDanych;
using SelroTro.Zwrotnica;
using System.Windows.Forms;

namespace SelroTro.Kontrahenci
{
    public class FmWyborKontr : Form
    {
        private readonly ListBox _lista = new ListBox { Dock = DockStyle.Fill, DisplayMember = "Nazwa" };

        public FmWyborKontr(int tryb)
        {
            Text = "Wybór kontrahenta";
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            _lista.Items.AddRange(BazaDanych.Kontrahenci.ToArray());
            Controls.Add(_lista);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        /// <summary>
        /// The contractor chosen when the dialog was closed with OK, else null.
        /// </summary>
        public CLKontrahent ZwrocWybranegoKontrahentaCalosc()
        {
            return DialogResult == DialogResult.OK ? _lista.SelectedItem as CLKontrahent : null;
        }
    }
}
