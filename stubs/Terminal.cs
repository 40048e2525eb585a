// Stand-in for the host's SelroTro.MotoCls.Terminal library: the delivery documents, their lines
// and a scan, as the terminal services hand them on.
using System;

namespace SelroTro.MotoCls.Terminal
{
    public class ClDokumentyPzdNaglowek
    {
        public int DokspId { get; set; }
        public int FiliaId { get; set; }
        public int KontrId { get; set; }
        public string Numer { get; set; }
        public string NrFakturyDostawcy { get; set; }
        public DateTime DataWystawienia { get; set; }
        public bool Komis { get; set; }
    }

    public class ClDokumentPzDPozycja
    {
        public int Id { get; set; }
        public int DokspId { get; set; }
        public int ArtId { get; set; }
        public string Prefiks { get; set; }
        public string Indeks { get; set; }
        public decimal IloscDostawy { get; set; }
        public decimal IloscZeskanowana { get; set; }

        /// <summary>
        /// What is still to collect on this line.
        /// </summary>
        public decimal IloscDoZebrania => IloscDostawy - IloscZeskanowana;

        internal ClDokumentPzDPozycja Kopia()
        {
            return (ClDokumentPzDPozycja)MemberwiseClone();
        }
    }

    public class CIScanPosition
    {
        public string Prefix { get; set; }
        public string Index { get; set; }
        public string Barcode { get; set; }
        public int AmountOfScannedPositions { get; set; }
        public int UserId { get; set; }
    }
}
