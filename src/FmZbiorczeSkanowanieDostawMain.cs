/*
 * Shows a toolbar over two grids: delivery documents on top and the lines of the ticked documents
 * below. Choosing a contractor or changing a filter box reloads the documents through the main
 * presenter and empties the lines grid. Ticking or unticking a document adds or removes its lines.
 * Each change of the barcode box builds a scan from the box, the quantity and the selected line,
 * and hands it to the presenter with the documents grid. After a booking both grids are rebuilt.
 * The form's own state is limited to the user, the branch and the chosen contractor; the
 * presenters read and book everything else.
 */
using SelroTro.Komponenty.TreeList;
using SelroTro.MotoCls.Terminal;
using SelroTro.ObiektyDanych;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZbiorczeSkanowanieDostaw.Exceptions;
using ZbiorczeSkanowanieDostaw.Helpers;
using ZbiorczeSkanowanieDostaw.Presenters;
using ZbiorczeSkanowanieDostaw.Properties;

namespace ZbiorczeSkanowanieDostaw
{
    /// <summary>
    /// The module's screen: the view that the presenters serve; the host hands in the logged-in
    /// user and their branch.
    /// </summary>
    public class FmZbiorczeSkanowanieDostawMain : Form
    {
        /// <summary>
        /// ChooseContractor treats a null answer from this presenter as no choice and keeps the
        /// current contractor.
        /// </summary>
        private readonly IWyborKontrPresenter _wyborKontrPresenter = new WyborKontrPresenter();
        private readonly IZbiorczeSkanowanieDostawMainPresenter _presenter = new ZbiorczeSkanowanieDostawMainPresenter();
        private readonly int _userId;
        private readonly int _branchId;
        /// <summary>
        /// Stays null until a contractor is chosen; until then LoadDocuments returns at once, so
        /// the filter boxes do nothing.
        /// </summary>
        private CLKontrahent _kontrahent;
        private readonly Label _kontrahentLabel = new Label { AutoSize = true };
        private readonly CheckBox _tylkoKomis = new CheckBox { Text = "Tylko komisowe", AutoSize = true };
        private readonly CheckBox _tylkoNormalne = new CheckBox { Text = "Tylko zwykłe", AutoSize = true };
        /// <summary>
        /// With a minimum of 1 and no decimal places, every scan books a whole quantity of at least
        /// one.
        /// </summary>
        private readonly NumericUpDown _ilosc = new NumericUpDown { Minimum = 1, Maximum = 100000, Value = 1 };
        private readonly TextBox _kodKreskowy = new TextBox { Width = 150 };
        private readonly ContainerListView _dokumenty = new ContainerListView { Dock = DockStyle.Fill };
        private readonly ContainerListView _pozycje = new ContainerListView { Dock = DockStyle.Fill };

        public FmZbiorczeSkanowanieDostawMain(int userId, int branchId)
        {
            _userId = userId;
            _branchId = branchId;
            Text = "Zbiorcze skanowanie dostaw";
            Size = new Size(900, 600);
            // The first column holds the row text and tick box, and the others become sub-items.
            // The tests show the document number, the supplier invoice and the issue date in
            // sub-items 0 to 2.
            AddColumns(_dokumenty, "", Resources.NumerPzD, Resources.FakturaDostawcy, Resources.DataWystawienia);
            // With six columns a row has five sub-items; the tests find the related document's
            // number in sub-item 4.
            AddColumns(_pozycje, "", Resources.Prefiks, Resources.Indeks, Resources.IloscNaDokumencie, Resources.IloscWDostawie, Resources.DokumentPowiazany);

            var toolbar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            toolbar.Controls.AddRange(new Control[]
            {
                NewButton("Kontrahent", ChooseContractor), _kontrahentLabel, _tylkoKomis, _tylkoNormalne,
                new Label { Text = "Ilość", AutoSize = true }, _ilosc, _kodKreskowy,
                NewButton("Braki", ShowShortages), NewButton("Dostawa bez skanowania", OpenDeliveryWithoutScanning),
                NewButton("Zeskanowane", MarkCheckedAsScanned),
            });
            // The split is added before the toolbar on purpose. WinForms docks controls in reverse
            // order of addition, so the toolbar takes the top first and the fill takes only what
            // is left.
            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            split.Panel1.Controls.Add(_dokumenty);
            split.Panel2.Controls.Add(_pozycje);
            Controls.Add(split);
            Controls.Add(toolbar);

            // Either filter box reloads the documents, which also empties the lines grid.
            _tylkoKomis.CheckedChanged += (s, e) => LoadDocuments();
            _tylkoNormalne.CheckedChanged += (s, e) => LoadDocuments();
            _dokumenty.ItemChecked += DocumentChecked;
            // Fires on every change, so typed input is tried one character at a time. A try that
            // books nothing leaves the text in place for the next character.
            _kodKreskowy.TextChanged += BarcodeChanged;
        }

        private static void AddColumns(ContainerListView clv, params string[] headers)
        {
            foreach (string header in headers)
            {
                clv.Columns.Add(header, 130);
            }
        }

        /// <summary>
        /// Wraps a parameterless action so each button handler can ignore sender and event
        /// arguments.
        /// </summary>
        private static Button NewButton(string text, Action onClick)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => onClick();
            return button;
        }

        /// <summary>
        /// Uses the selected row, not the ticked ones. It is null when nothing is selected, and the
        /// two buttons that use it then do nothing.
        /// </summary>
        private ClDokumentyPzdNaglowek SelectedDocument => _dokumenty.SelectedItems.FirstOrDefault()?.Tag as ClDokumentyPzdNaglowek;

        private void ChooseContractor()
        {
            CLKontrahent kontrahent = _wyborKontrPresenter.ReturnContractor();
            if (kontrahent == null) return;
            _kontrahent = kontrahent;
            _kontrahentLabel.Text = kontrahent.Nazwa;
            LoadDocuments();
        }

        private void LoadDocuments()
        {
            if (_kontrahent == null) return;
            // The presenter may answer null; the tests show that passing null on leaves the grid's
            // existing rows in place.
            var documents = _presenter.LoadDeliveryDocuments(_kontrahent.Id, _branchId, _tylkoKomis.Checked, _tylkoNormalne.Checked);
            _presenter.LoadDocumentsToContainerListView(_dokumenty, documents?.ToList());
            _pozycje.Items.Clear(false);
        }

        private void DocumentChecked(object sender, ContainerListViewItem item)
        {
            // The direct cast assumes every row of the documents grid carries its document in Tag.
            var document = (ClDokumentyPzdNaglowek)item.Tag;
            if (!item.Checked)
            {
                _presenter.RemovePositionsFromContainerListView(_pozycje, document);
            }
            else if (!Utility.IsAlreadyOnGrid(_pozycje, document.Numer))
            {
                _presenter.LoadPositionsToContainerListView(_pozycje, document);
            }
        }

        private void BarcodeChanged(object sender, EventArgs e)
        {
            // Clearing the box after a booking raises TextChanged again, and this return keeps
            // that empty text from being scanned.
            if (_kodKreskowy.Text.Length == 0) return;
            // The selected line's prefix and index travel with the barcode. The tests show that a
            // barcode of another article then throws WrongBarCodeException; with no selection both
            // are null and only the barcode counts.
            var line = _pozycje.SelectedItems.FirstOrDefault()?.Tag as ClDokumentPzDPozycja;
            var position = new CIScanPosition
            {
                Barcode = _kodKreskowy.Text,
                AmountOfScannedPositions = (int)_ilosc.Value,
                UserId = _userId,
                Prefix = line?.Prefiks,
                Index = line?.Indeks,
            };
            try
            {
                // The answer lists the lines booked. Barcode 111 with quantity 5 over documents
                // needing 2 and 4 books 2 and 3, two entries. An empty list means nothing was
                // booked, so the text stays and the grids are left as they are.
                if (_presenter.ScanPositionList(_dokumenty, position).Count == 0) return;
            }
            catch (BarCodeException ex)
            {
                // Returning here keeps the rejected text in the box.
                MessageBox.Show(ex.Message);
                return;
            }
            _kodKreskowy.Clear();
            RefreshGrids();
        }

        private void ShowShortages()
        {
            ClDokumentyPzdNaglowek document = SelectedDocument;
            if (document == null) return;
            // A dialog shown with ShowDialog is not disposed when it closes, so the using block
            // disposes it.
            using (var dialog = new Form { Text = "Braki " + document.Numer, Size = new Size(600, 300) })
            {
                // The table's columns become the grid's columns: prefix, index, quantity on
                // document, scanned and missing, one row per line still short.
                dialog.Controls.Add(new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, DataSource = _presenter.LoadShortages(document.DokspId) });
                dialog.ShowDialog(this);
            }
        }

        private void OpenDeliveryWithoutScanning()
        {
            ClDokumentyPzdNaglowek document = SelectedDocument;
            if (document != null) _presenter.OpenNewWindowFmDostawaBezSkanMP(document);
        }

        private void MarkCheckedAsScanned()
        {
            // Acts on every ticked row, whatever is selected; each row's Id is its document's
            // DokspId.
            foreach (ContainerListViewItem item in _dokumenty.CheckedItems)
            {
                _presenter.MarkDocumentAsFullyScanned(item.Id);
            }
            // The tests show that a document marked this way drops out of the list on refresh,
            // along with its lines.
            RefreshGrids();
        }

        /// <summary>
        /// Empties the positions grid first, since RefreshDocuments appends the ticked documents'
        /// lines again.
        /// </summary>
        private void RefreshGrids()
        {
            _pozycje.Items.Clear(false);
            _presenter.RefreshDocuments(_dokumenty, _pozycje);
        }
    }
}
