/*
 * Seeds the static BazaDanych lists before the screen opens, then runs the screen on this thread
 * until the user closes it. The seeded records point at each other by number: documents name their
 * contractor through KontrId and their branch through FiliaId. Lines name their document through
 * DokspId and their article through ArtId. The articles' barcodes are what can be typed into the
 * screen's barcode box.
 */
using SelroTro.MotoCls.Terminal;
using SelroTro.MotoDB.Dtos;
using SelroTro.ObiektyDanych;
using SelroTro.Zwrotnica;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZbiorczeSkanowanieDostaw;

namespace Example
{
    /// <summary>
    /// Does the host's part: fills the stand-in store and opens the module's screen for user 1 at
    /// branch 1.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WinForms needs a single-threaded apartment on the UI thread, for COM-based parts such as
        /// common dialogs and the clipboard.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Documents 1 to 3 carry KontrId 1 and document 4 carries KontrId 2, so choosing a
            // contractor decides which documents can be listed.
            BazaDanych.Kontrahenci = new List<CLKontrahent>
            {
                new CLKontrahent { Id = 1, Nazwa = "Hurtownia Motor" },
                new CLKontrahent { Id = 2, Nazwa = "Auto Części Nowak" },
            };
            // The only branch has id 1, matching every document's FiliaId and the branchId given
            // to the screen below.
            BazaDanych.Filie = new List<CLFilia> { new CLFilia { Id = 1, MagazynGlowny = new CLMagazyn { NrMagazynu = 10 } } };
            BazaDanych.Artykuly = new List<SimpleArticleDto>
            {
                new SimpleArticleDto { Id = 1, Prefiks = "FIL", Indeks = "OF-100", KodKreskowy = "5900000000011" },
                new SimpleArticleDto { Id = 2, Prefiks = "KLO", Indeks = "KL-200", KodKreskowy = "5900000000028" },
                new SimpleArticleDto { Id = 3, Prefiks = "SWI", Indeks = "SW-300", KodKreskowy = "5900000000035" },
            };
            // Document 3 is the only one with Komis set, so it is the one the commission-only box
            // keeps and the normal-only box drops.
            BazaDanych.Dokumenty = new List<ClDokumentyPzdNaglowek>
            {
                new ClDokumentyPzdNaglowek { DokspId = 1, FiliaId = 1, KontrId = 1, Numer = "PZD/1/2026", NrFakturyDostawcy = "FV/100/2026", DataWystawienia = new DateTime(2026, 12, 1) },
                new ClDokumentyPzdNaglowek { DokspId = 2, FiliaId = 1, KontrId = 1, Numer = "PZD/2/2026", NrFakturyDostawcy = "FV/101/2026", DataWystawienia = new DateTime(2026, 12, 2) },
                new ClDokumentyPzdNaglowek { DokspId = 3, FiliaId = 1, KontrId = 1, Numer = "PZD/3/2026", NrFakturyDostawcy = "FV/102/2026", DataWystawienia = new DateTime(2026, 12, 3), Komis = true },
                new ClDokumentyPzdNaglowek { DokspId = 4, FiliaId = 1, KontrId = 2, Numer = "PZD/4/2026", NrFakturyDostawcy = "FV/7/2026", DataWystawienia = new DateTime(2026, 12, 4) },
            };
            // No line sets IloscZeskanowana, so every line starts with its whole IloscDostawy
            // outstanding. Article 1 stands on documents 1 and 2 (2 and 4 pieces). Ticking both
            // and scanning its barcode can therefore spread one quantity over two documents.
            BazaDanych.Pozycje = new List<ClDokumentPzDPozycja>
            {
                new ClDokumentPzDPozycja { Id = 1, DokspId = 1, ArtId = 1, Prefiks = "FIL", Indeks = "OF-100", IloscDostawy = 2 },
                new ClDokumentPzDPozycja { Id = 2, DokspId = 1, ArtId = 2, Prefiks = "KLO", Indeks = "KL-200", IloscDostawy = 5 },
                new ClDokumentPzDPozycja { Id = 3, DokspId = 2, ArtId = 1, Prefiks = "FIL", Indeks = "OF-100", IloscDostawy = 4 },
                new ClDokumentPzDPozycja { Id = 4, DokspId = 2, ArtId = 3, Prefiks = "SWI", Indeks = "SW-300", IloscDostawy = 1 },
                new ClDokumentPzDPozycja { Id = 5, DokspId = 3, ArtId = 3, Prefiks = "SWI", Indeks = "SW-300", IloscDostawy = 3 },
                new ClDokumentPzDPozycja { Id = 6, DokspId = 4, ArtId = 2, Prefiks = "KLO", Indeks = "KL-200", IloscDostawy = 2 },
            };
            // Called before the form below is constructed, so its controls are created with visual
            // styles on.
            Application.EnableVisualStyles();
            // Run returns only when this form closes; the arguments are the user id and the branch
            // id, in that order.
            Application.Run(new FmZbiorczeSkanowanieDostawMain(1, 1));
        }
    }
}
