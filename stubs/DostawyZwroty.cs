// Stand-in for the host's SelroTro.DostawyZwroty library: its delivery-without-scanning window,
// here a plain list of the document's lines.
using SelroTro.Zwrotnica;
using System.Linq;
using System.Windows.Forms;

namespace SelroTro.DostawyZwroty
{
    public class FmDostawaBezSkanMP : Form
    {
        public FmDostawaBezSkanMP(int dokspId, bool flag1, bool flag2, bool flag3)
        {
            Text = BazaDanych.Dokumenty.Single(d => d.DokspId == dokspId).Numer;
            Controls.Add(new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, DataSource = BazaDanych.Pozycje.Where(p => p.DokspId == dokspId).ToList() });
        }
    }
}
