/*
 * Contract for the bulk delivery-scanning presenter: it fills and prunes the document and position
 * list views, fetches unchecked delivery documents and shortages, sends scanned quantities to the
 * delivery service, and marks documents as fully scanned. Rows carry their data objects in Tag,
 * which the scan and refresh steps read back.
 */
using SelroTro.Komponenty.TreeList;
using SelroTro.MotoCls.Terminal;
using System.Collections.Generic;
using System.Data;

namespace ZbiorczeSkanowanieDostaw.Presenters
{
    public interface IZbiorczeSkanowanieDostawMainPresenter
    {
        void LoadDocumentsToContainerListView(ContainerListView deliveryDocumentsContainerListView, List<ClDokumentyPzdNaglowek> listOfDocuments);
        void LoadPositionsToContainerListView(ContainerListView deliveryPositionsContainerListView, ClDokumentyPzdNaglowek deliveryDocument);
        void RemovePositionsFromContainerListView(ContainerListView deliveryPositionsContainerListView, ClDokumentyPzdNaglowek deliveryDocument);
        /// <summary>
        /// Spends the scanned quantity across checked documents and returns one entry per accepted
        /// line.
        /// </summary>
        List<ClDokumentPzDPozycja> ScanPositionList(ContainerListView deliveryDocumentsContainerListView, CIScanPosition position);
        void OpenNewWindowFmDostawaBezSkanMP(ClDokumentyPzdNaglowek deliveryDocument);
        ClDokumentyPzdNaglowek[] LoadDeliveryDocuments(int contractorId, int branchId, bool showOnlyComissionDelivery, bool showOnlyNormalDelivery);
        DataTable LoadShortages(int deliveryDocumentId);
        void RefreshDocuments(ContainerListView deliveryDocumentsContainerListView, ContainerListView deliveryPositionsContainerListView);
        void MarkDocumentAsFullyScanned(int dokspId);
    }
}
