/*
 * Exercises the presenters and Utility against the static BazaDanych lists, real WinForms grids
 * and real forms. Because the store is static, parallel test runs are switched off for the whole
 * assembly. The constructor reseeds the store for each test, since xUnit creates a new instance of
 * the class for every test. The Load helper fills the documents grid with contractor 1's normal
 * documents at branch 1 and ticks the ids it is given. Other tests then act on those ticks.
 */
using SelroTro.DostawyZwroty;
using SelroTro.Kontrahenci;
using SelroTro.Komponenty.TreeList;
using SelroTro.MotoCls.Terminal;
using SelroTro.MotoDB.Dtos;
using SelroTro.ObiektyDanych;
using SelroTro.Zwrotnica;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZbiorczeSkanowanieDostaw.Exceptions;
using ZbiorczeSkanowanieDostaw.Helpers;
using ZbiorczeSkanowanieDostaw.Presenters;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZbiorczeSkanowanieDostaw.Tests
{
    public class PresenterTests
    {
        private readonly ZbiorczeSkanowanieDostawMainPresenter _presenter = new ZbiorczeSkanowanieDostawMainPresenter();
        /// <summary>
        /// Four columns give each document row three sub-items: number, invoice and date.
        /// </summary>
        private readonly ContainerListView _dokumenty = Grid(4);
        /// <summary>
        /// Six columns give each line row five sub-items, the document number being the last, at
        /// index 4.
        /// </summary>
        private readonly ContainerListView _pozycje = Grid(6);

        /// <summary>
        /// Contractor 1 has documents 1 and 2, 3 (Komis) and 5 (marked as checked), contractor 2
        /// has document 4; article 1 stands on documents 1 and 2.
        /// </summary>
        public PresenterTests()
        {
            BazaDanych.Kontrahenci = new List<CLKontrahent> { new CLKontrahent { Id = 1, Nazwa = "A" }, new CLKontrahent { Id = 2, Nazwa = "B" } };
            BazaDanych.Filie = new List<CLFilia> { new CLFilia { Id = 1, MagazynGlowny = new CLMagazyn { NrMagazynu = 10 } } };
            BazaDanych.Artykuly = new List<SimpleArticleDto>
            {
                new SimpleArticleDto { Id = 1, Prefiks = "P1", Indeks = "I1", KodKreskowy = "111" },
                new SimpleArticleDto { Id = 2, Prefiks = "P2", Indeks = "I2", KodKreskowy = "222" },
            };
            BazaDanych.Dokumenty = new List<ClDokumentyPzdNaglowek>
            {
                Dokument(1, 1, false), Dokument(2, 1, false), Dokument(3, 1, true), Dokument(4, 2, false), Dokument(5, 1, false),
            };
            BazaDanych.Pozycje = new List<ClDokumentPzDPozycja>
            {
                Pozycja(1, 1, 1, 2), Pozycja(2, 1, 2, 1), Pozycja(3, 2, 1, 4), Pozycja(4, 3, 2, 1), Pozycja(5, 5, 1, 3),
            };
            // Document 5 belongs to contractor 1 at branch 1 but is marked as checked, so no
            // listing should include it.
            BazaDanych.Sprawdzone = new Dictionary<int, string> { { 5, "x" } };
        }

        [Fact]
        public void ReturnContractor_GivesTheContractorChosenInTheDialog()
        {
            // A WinForms timer ticks through the message loop that the modal picker runs, so its
            // handler can act while ReturnContractor waits.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<FmWyborKontr>().FirstOrDefault();
                // Until the picker is open, each tick just waits for the next one.
                if (form == null) return;
                timer.Stop();
                form.Controls.OfType<ListBox>().Single().SelectedIndex = 1;
                // Setting DialogResult on a modal form closes it, which lets ReturnContractor
                // return.
                form.DialogResult = DialogResult.OK;
            };
            timer.Start();

            // Index 1 in the picker's list is the second contractor, whose Id is 2.
            Assert.Equal(2, new WyborKontrPresenter().ReturnContractor().Id);
        }

        [Fact]
        public void LoadDeliveryDocuments_ListsTheContractorsUncheckedDocumentsAtTheBranch()
        {
            // Document 4 (other contractor) and document 5 (checked) never appear. Commission-only
            // keeps 3, and normal-only keeps 1 and 2.
            Assert.Equal(new[] { 1, 2, 3 }, _presenter.LoadDeliveryDocuments(1, 1, false, false).Select(d => d.DokspId));
            Assert.Equal(new[] { 3 }, _presenter.LoadDeliveryDocuments(1, 1, true, false).Select(d => d.DokspId));
            Assert.Equal(new[] { 1, 2 }, _presenter.LoadDeliveryDocuments(1, 1, false, true).Select(d => d.DokspId));

            Load(1, 2);
            var row = _dokumenty.Items.Single(i => i.Id == 2);
            // The date is compared with DateTime.ToString, so the expected text follows the
            // current culture.
            Assert.Equal(new[] { "PZD/2", "FV/2", new DateTime(2026, 12, 2).ToString() }, row.SubItems.Select(s => s.Text));

            // Loading null keeps the two rows already on the grid.
            _presenter.LoadDocumentsToContainerListView(_dokumenty, null);
            Assert.Equal(2, _dokumenty.Items.Count());
        }

        [Fact]
        public void RemovePositions_LeavesTheOtherDocumentsRows()
        {
            _presenter.LoadPositionsToContainerListView(_pozycje, BazaDanych.Dokumenty[0]);
            _presenter.LoadPositionsToContainerListView(_pozycje, BazaDanych.Dokumenty[1]);
            Assert.Equal(new[] { "PZD/1", "PZD/1", "PZD/2" }, _pozycje.Items.Select(i => i.SubItems[4].Text));
            Assert.True(Utility.IsAlreadyOnGrid(_pozycje, "PZD/2"));

            _presenter.RemovePositionsFromContainerListView(_pozycje, BazaDanych.Dokumenty[0]);

            Assert.Equal(new[] { 3 }, _pozycje.Items.Select(i => i.Id));
        }

        [Fact]
        public void ScanPositionList_SpreadsTheQuantityOverTheTickedDocuments()
        {
            Load(1, 2);
            // Nothing is left for the second line of the article on document 2, so it is not booked.
            BazaDanych.Pozycje.Add(Pozycja(6, 2, 1, 1));

            var booked = _presenter.ScanPositionList(_dokumenty, new CIScanPosition { Barcode = "111", AmountOfScannedPositions = 5 });

            Assert.Equal(new[] { 1, 2 }, booked.Select(p => p.DokspId));
            Assert.Equal(new[] { 2m, 3m }, new[] { 0, 2 }.Select(i => BazaDanych.Pozycje[i].IloscZeskanowana));
        }

        [Fact]
        public void ScanPositionList_ThrowsOnAWrongBarcodeAndOnACheckedDocument()
        {
            Load(1);
            // Barcode 222 is article P2/I2, not the P1/I1 given. Assert.Throws checks the exact
            // type.
            Assert.Throws<WrongBarCodeException>(() => _presenter.ScanPositionList(_dokumenty, new CIScanPosition { Barcode = "222", Prefix = "P1", Index = "I1", AmountOfScannedPositions = 1 }));

            BazaDanych.Sprawdzone[1] = "x";
            // With document 1 marked as checked, a right barcode gives exactly BarCodeException,
            // not the wrong-barcode type.
            var ex = Assert.Throws<BarCodeException>(() => _presenter.ScanPositionList(_dokumenty, new CIScanPosition { Barcode = "111", AmountOfScannedPositions = 1 }));
            Assert.IsNotType<WrongBarCodeException>(ex);
        }

        [Fact]
        public void LoadShortages_ListsWhatIsMissing()
        {
            BazaDanych.Pozycje[1].IloscZeskanowana = 0.5m;

            var braki = _presenter.LoadShortages(1);

            Assert.Equal(new object[] { "P1", "I1", 2m, 0m, 2m, "P2", "I2", 1m, 0.5m, 0.5m }, braki.Rows.Cast<System.Data.DataRow>().SelectMany(r => r.ItemArray));
        }

        [Fact]
        public void MarkDocumentAsFullyScanned_TakesItOffTheListOnRefresh()
        {
            Load(1, 2);

            _presenter.MarkDocumentAsFullyScanned(1);
            _presenter.RefreshDocuments(_dokumenty, _pozycje);

            Assert.Equal(new[] { 2 }, _dokumenty.Items.Select(i => i.Id));
            Assert.Equal(new[] { 3 }, _pozycje.Items.Select(i => i.Id));
        }

        [Fact]
        public void OpenNewWindowFmDostawaBezSkanMP_OpensThatDocumentsWindow()
        {
            _presenter.OpenNewWindowFmDostawaBezSkanMP(BazaDanych.Dokumenty[1]);

            // The window is found after the call returns, so it is opened without waiting for it
            // to close.
            var form = Application.OpenForms.OfType<FmDostawaBezSkanMP>().Single();
            Assert.Equal("PZD/2", form.Text);
            // Closing it keeps later lookups in Application.OpenForms from finding a leftover
            // window.
            form.Close();
        }

        [Fact]
        public void GetQty_GivesTheSmallerTruncated()
        {
            // The smaller of 7 and 2.5 is 2.5, truncated to 2. The smaller of 3 and 4 is 3.
            Assert.Equal(2, Utility.GetQty(7, 2.5m));
            Assert.Equal(3, Utility.GetQty(3, 4m));
        }

        private void Load(params int[] checkedIds)
        {
            // The normal-only filter keeps document 3 off the grid in every test that uses this
            // helper.
            _presenter.LoadDocumentsToContainerListView(_dokumenty, _presenter.LoadDeliveryDocuments(1, 1, false, true).ToList());
            foreach (var item in _dokumenty.Items.Where(i => checkedIds.Contains(i.Id)))
            {
                item.Checked = true;
            }
        }

        private static ContainerListView Grid(int columns)
        {
            var grid = new ContainerListView();
            for (int i = 0; i < columns; i++)
            {
                grid.Columns.Add("");
            }
            return grid;
        }

        private static ClDokumentyPzdNaglowek Dokument(int id, int kontrId, bool komis)
        {
            // Numbers, invoices and the day of the issue date all follow the id: document 2 is
            // PZD/2, FV/2, 2 December 2026.
            return new ClDokumentyPzdNaglowek { DokspId = id, FiliaId = 1, KontrId = kontrId, Numer = "PZD/" + id, NrFakturyDostawcy = "FV/" + id, DataWystawienia = new DateTime(2026, 12, id), Komis = komis };
        }

        private static ClDokumentPzDPozycja Pozycja(int id, int dokspId, int artId, decimal ilosc)
        {
            // Prefix and index are built from the article id, so they match the seeded articles'
            // P1/I1 and P2/I2.
            return new ClDokumentPzDPozycja { Id = id, DokspId = dokspId, ArtId = artId, Prefiks = "P" + artId, Indeks = "I" + artId, IloscDostawy = ilosc };
        }
    }
}
