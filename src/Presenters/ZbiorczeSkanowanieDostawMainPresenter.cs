/*
 * Presenter for bulk scanning of delivery documents, working on two list views and on delivery,
 * position and article services. Document rows keep their header in Tag and its id in Id. Position
 * rows keep the line in Tag and the document number in their fifth column, which is how
 * RemovePositionsFromContainerListView finds them. A scan walks the checked document rows, matches
 * lines by the article found for the barcode, and sends quantities to the delivery service.
 * RefreshDocuments then drops documents the service reports as checked and reloads lines of the
 * rest.
 */
using SelroTro.Komponenty.TreeList;
using SelroTro.MotoCls.Terminal;
using SelroTro.MotoDB.Dtos;
using SelroTro.ObiektyDanych;
using SelroTro.Zwrotnica;
using SelroTro.Zwrotnica.Interfaces.ZbiorczeSkanowanieDostaw;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ZbiorczeSkanowanieDostaw.Helpers;
namespace ZbiorczeSkanowanieDostaw.Presenters
{
    public class ZbiorczeSkanowanieDostawMainPresenter : IZbiorczeSkanowanieDostawMainPresenter
    {
        /// <summary>
        /// Delivery-line source, queried both to fill the positions view and, on every scan, to
        /// find lines still to be collected.
        /// </summary>
        private IZWPozycje zwPositions;
        /// <summary>
        /// Delivery service behind scanning, document loading, shortages, checked-flag queries and
        /// the fully-scanned status.
        /// </summary>
        private IZWDostawa zwDos;
        private ZWMagazynTerminal zwT;

        public ZbiorczeSkanowanieDostawMainPresenter()
        {
            zwPositions = new ZWPozycje();
            zwDos = new ZWDostawa();
        }



        /// <summary>
        /// Removes pzD document from ContainerListView
        /// </summary>
        /// <param name="clv"></param>
        /// <param name="deliveryDocument"></param>
        public void RemovePositionsFromContainerListView(ContainerListView clv, ClDokumentyPzdNaglowek deliveryDocument)
        {
            // Matching rows are collected first and removed after the loop, so Items isn't changed
            // while it is enumerated. A row matches when any column equals the document number,
            // which LoadPositionsToContainerListView writes into the fifth column.
            List<ContainerListViewItem> listItems = new List<ContainerListViewItem>();
            clv.BeginUpdate();
            foreach (ContainerListViewItem item in clv.Items)
            {
                foreach (ContainerListViewSubItem subItem in item.SubItems)
                {
                    if(subItem.Text == deliveryDocument.Numer)
                    {
                        listItems.Add(item);
                    }
                }
            }
            if (listItems.Any()) clv.Items.RemoveRange(listItems);
            clv.EndUpdate();
        }



        /// <summary>
        /// Loads all position of given PzD document to ContainerListView
        /// </summary>
        /// <param name="deliveryPositionsContainerListView"></param>
        /// <param name="deliveryDocument"></param>
        public void LoadPositionsToContainerListView(ContainerListView deliveryPositionsContainerListView, ClDokumentyPzdNaglowek deliveryDocument)
        {
            deliveryPositionsContainerListView.BeginUpdate();
            int sklNr = CLListaFilii.ZwrocSlownikIdFilia(false)[deliveryDocument.FiliaId].ZwrocMagazynGlowny().NrMagazynu;
            // Lines are appended without clearing the view, so lines of several documents can be
            // shown together; they are told apart by the document number column.
            foreach (ClDokumentPzDPozycja position in zwPositions.GetAllPositionsOfPzDDocuments(deliveryDocument.DokspId, deliveryDocument.FiliaId))
            {
                ContainerListViewItem item = deliveryPositionsContainerListView.Items.Add("");
                item.Tag = position;
                item.Id = position.Id;

                item.SubItems[0].Text = position.Prefiks;
                item.SubItems[1].Text = position.Indeks;
                item.SubItems[2].Text = position.IloscDostawy.ToString();
                item.SubItems[3].Text = position.IloscZeskanowana.ToString();
                item.SubItems[4].Text = deliveryDocument.Numer;
            }
            deliveryPositionsContainerListView.EndUpdate();
        }

        /// <summary>
        /// Loads all documents to ContainerListView
        /// </summary>
        /// <param name="deliveryDocumentsContainerListView"></param>
        /// <param name="listOfDocuments"></param>
        public void LoadDocumentsToContainerListView(ContainerListView deliveryDocumentsContainerListView, List<ClDokumentyPzdNaglowek> listOfDocuments)
        {
            // A null list leaves the current rows untouched; any other list, even an empty one,
            // replaces them.
            if (listOfDocuments == null) return;
            deliveryDocumentsContainerListView.Items.Clear(false);
            deliveryDocumentsContainerListView.BeginUpdate();

            foreach (ClDokumentyPzdNaglowek pzdDocument in listOfDocuments)
            {
                // Null entries are skipped rather than producing empty rows.
                if (pzdDocument == null) continue;
                ContainerListViewItem item = deliveryDocumentsContainerListView.Items.Add("");
                item.Tag = pzdDocument;
                // Id holds the DokspId, which ScanPositionList passes to the delivery service as
                // the scanned document; Tag is cast back to the header there and in
                // RefreshDocuments.
                item.Id = pzdDocument.DokspId;
                item.SubItems[0].Text = pzdDocument.Numer;
                item.SubItems[1].Text = pzdDocument.NrFakturyDostawcy;
                item.SubItems[2].Text = pzdDocument.DataWystawienia.ToString();
            }

            deliveryDocumentsContainerListView.EndUpdate();
        }

        /// <summary>
        /// Triggered when scanned barcode code param is not empty (on text changed event)
        /// </summary>
        /// <param name="deliveryDocumentsContainerListView"></param>
        /// <param name="position"></param>
        public List<ClDokumentPzDPozycja> ScanPositionList(ContainerListView deliveryDocumentsContainerListView, CIScanPosition position)
        {
            string[] scanResult = new string[] { };
            List<ClDokumentPzDPozycja> pzdDospList = new List<ClDokumentPzDPozycja>();
            // Checked documents are used in list order. position.AmountOfScannedPositions is the
            // remaining amount and is reduced on the caller's object. Example: with 5 scanned and
            // matching lines that need 3 and 4, the first line gets 3, the second gets 2, and
            // later documents are skipped.
            foreach (ContainerListViewItem item in deliveryDocumentsContainerListView.CheckedItems)
            {
                // Once the scanned quantity is used up, the remaining checked documents and lines
                // are skipped.
                if (position.AmountOfScannedPositions <= 0) continue;
                var selectedDoc = (ClDokumentyPzdNaglowek)item.Tag;
                foreach (ClDokumentPzDPozycja pzdDosp in GetPosition(selectedDoc, position))
                {
                    if (position.AmountOfScannedPositions <= 0) break;
                    // Sends the smaller of the remaining amount and the line's outstanding amount;
                    // a fractional need is truncated by GetQty.
                    int qty = Utility.GetQty(position.AmountOfScannedPositions, pzdDosp.IloscDoZebrania);
                    scanResult = zwDos.SkanujPozycjeDostawy(
                                                           position.Prefix,
                                                           position.Index,
                                                           position.Barcode,
                                                           qty,
                                                           item.Id,
                                                           position.UserId,
                                                           selectedDoc.Komis,
                                                           true
                    );
                    // A null or empty reply adds nothing to the result, but the quantity is still
                    // deducted below.
                    if (scanResult != null && scanResult.Length != 0)
                    {
                        // The "-2" check runs first, so it wins over the "-1" and error-text
                        // checks. Throwing here leaves earlier lines already sent and their
                        // quantity already deducted.
                        if (scanResult[0] == "-2" || scanResult[1] == "-2")
                        {
                            throw new Exceptions.WrongBarCodeException();
                        }
                        // A "-1" second element skips the deduction, so the same quantity is
                        // offered to the next matching line.
                        if (scanResult[1] == "-1") continue;
                        if (scanResult[0].Contains("BŁĄD"))
                        {
                            throw new Exceptions.BarCodeException();
                        }
                        // Each accepted line adds an entry carrying only the document id, so one
                        // document can appear several times in the result.
                        pzdDospList.Add(new ClDokumentPzDPozycja { DokspId = selectedDoc.DokspId });
                    }
                    position.AmountOfScannedPositions -= qty;
                }
            }
            return pzdDospList;
        }
        /// <summary>
        /// Searches documents that contains given artId
        /// </summary>
        /// <param name="pzdDocumentHeader"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        private IEnumerable<ClDokumentPzDPozycja> GetPosition(ClDokumentyPzdNaglowek pzdDocumentHeader, CIScanPosition position)
        {
            // Runs once per checked document, fetching its lines and resolving the barcode to an
            // article each time. The filter keeps lines of that article that still have a quantity
            // to collect, and it is applied only when the caller enumerates the result.
            ClDokumentPzDPozycja[] allPzdPositions = zwPositions.GetAllPositionsOfPzDDocuments(pzdDocumentHeader.DokspId, pzdDocumentHeader.FiliaId);
            SimpleArticleDto barCodeArticle = new ZWArtykul().ZwrocArtykulKodKreskowy(position.Barcode);
            return allPzdPositions.Where((w) => w.ArtId == barCodeArticle.Id && w.IloscDoZebrania > 0);
        }

        public void OpenNewWindowFmDostawaBezSkanMP(ClDokumentyPzdNaglowek deliveryDocument)
        {
            // The window is shown modeless, so this returns at once, without waiting for the
            // window or disposing it.
            var fmDostawaBezSkan = new SelroTro.DostawyZwroty.FmDostawaBezSkanMP(deliveryDocument.DokspId, false, false, false);
            fmDostawaBezSkan.Show();
        }

        public ClDokumentyPzdNaglowek[] LoadDeliveryDocuments(int contractorId, int branchId, bool showOnlyComissionDelivery, bool showOnlyNormalDelivery)
        {
            return zwDos.GetUncheckedPzDDocumentsPerUser(contractorId, branchId, showOnlyComissionDelivery, showOnlyNormalDelivery);
        }

        public DataTable LoadShortages(int deliveryDocumentId)
        {
            return zwDos.ZwrocBrakiWDostawie(deliveryDocumentId);
        }


        /// <summary>
        /// Methods removes documents, which are fully scanned and re-loads position of still unscanned documents
        /// </summary>
        /// <param name="deliveryDocumentsContainerListView"></param>
        /// <param name="deliveryPositionsContainerListView"></param>
        public void RefreshDocuments(ContainerListView deliveryDocumentsContainerListView, ContainerListView deliveryPositionsContainerListView)
        {
            List<ContainerListViewItem> itemsToRemove = new List<ContainerListViewItem>();
            deliveryDocumentsContainerListView.BeginUpdate();
            // A checked document whose checked-flag reply is non-empty is removed after the loop.
            // Every other checked document has its lines appended to the positions view, where
            // existing rows stay. Lines of removed documents remain in that view unless
            // RemovePositionsFromContainerListView is called.
            foreach (ContainerListViewItem item in deliveryDocumentsContainerListView.CheckedItems)
            {
                var tag = item.Tag as ClDokumentyPzdNaglowek;
                if (zwDos.SprawdzZnacznikSprawdzonejDostawy(tag.DokspId).Length > 0)
                {
                    itemsToRemove.Add(item);
                    continue;
                }

                LoadPositionsToContainerListView(deliveryPositionsContainerListView, tag);

            }
            deliveryDocumentsContainerListView.Items.RemoveRange(itemsToRemove);
            deliveryDocumentsContainerListView.EndUpdate();
        }

        /// <summary>
        /// Marks PZD document as fully scanned
        /// </summary>
        /// <param name="dokspId"></param>
        public void MarkDocumentAsFullyScanned(int dokspId)
        {
            // Delegates to the delivery service; no list view is updated here.
            zwDos.UstawStatusSkanowanieZbiorczeDostaw(dokspId);
        }
    }
}
