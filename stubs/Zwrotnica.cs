// Stand-in for the host's SelroTro.Zwrotnica library: its data services, here over one in-memory
// store that the host fills.
using SelroTro.MotoCls.Terminal;
using SelroTro.MotoDB.Dtos;
using SelroTro.ObiektyDanych;
using SelroTro.Zwrotnica.Interfaces.ZbiorczeSkanowanieDostaw;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SelroTro.Zwrotnica.Interfaces.ZbiorczeSkanowanieDostaw
{
    public interface IZWPozycje
    {
        ClDokumentPzDPozycja[] GetAllPositionsOfPzDDocuments(int dokspId, int filiaId);
    }

    public interface IZWDostawa
    {
        ClDokumentyPzdNaglowek[] GetUncheckedPzDDocumentsPerUser(int contractorId, int branchId, bool onlyCommission, bool onlyNormal);
        string[] SkanujPozycjeDostawy(string prefix, string index, string barcode, int qty, int dokspId, int userId, bool komis, bool flag);
        DataTable ZwrocBrakiWDostawie(int dokspId);
        void UstawStatusSkanowanieZbiorczeDostaw(int dokspId);
        string SprawdzZnacznikSprawdzonejDostawy(int dokspId);
    }
}

namespace SelroTro.Zwrotnica
{
    /// <summary>
    /// The in-memory store behind the services; the host fills it.
    /// </summary>
    public static class BazaDanych
    {
        public static List<CLKontrahent> Kontrahenci { get; set; } = new List<CLKontrahent>();
        public static List<CLFilia> Filie { get; set; } = new List<CLFilia>();
        public static List<SimpleArticleDto> Artykuly { get; set; } = new List<SimpleArticleDto>();
        public static List<ClDokumentyPzdNaglowek> Dokumenty { get; set; } = new List<ClDokumentyPzdNaglowek>();
        public static List<ClDokumentPzDPozycja> Pozycje { get; set; } = new List<ClDokumentPzDPozycja>();

        /// <summary>
        /// The marks of the deliveries checked, by document id.
        /// </summary>
        public static Dictionary<int, string> Sprawdzone { get; set; } = new Dictionary<int, string>();
    }

    public class ZWArtykul
    {
        /// <summary>
        /// The article with that barcode, or an empty one (Id 0) when none has it.
        /// </summary>
        public SimpleArticleDto ZwrocArtykulKodKreskowy(string kodKreskowy)
        {
            return BazaDanych.Artykuly.FirstOrDefault(a => a.KodKreskowy == kodKreskowy) ?? new SimpleArticleDto();
        }
    }

    public class ZWPozycje : IZWPozycje
    {
        public ClDokumentPzDPozycja[] GetAllPositionsOfPzDDocuments(int dokspId, int filiaId)
        {
            return BazaDanych.Pozycje
                .Where(p => p.DokspId == dokspId && BazaDanych.Dokumenty.Any(d => d.DokspId == dokspId && d.FiliaId == filiaId))
                .Select(p => p.Kopia())
                .ToArray();
        }
    }

    public class ZWDostawa : IZWDostawa
    {
        public ClDokumentyPzdNaglowek[] GetUncheckedPzDDocumentsPerUser(int contractorId, int branchId, bool onlyCommission, bool onlyNormal)
        {
            return BazaDanych.Dokumenty
                .Where(d => d.KontrId == contractorId && d.FiliaId == branchId && !BazaDanych.Sprawdzone.ContainsKey(d.DokspId))
                .Where(d => !(onlyCommission && !d.Komis) && !(onlyNormal && d.Komis))
                .ToArray();
        }

        /// <summary>
        /// Books qty of the barcode's article on the document's first line that still needs it;
        /// answers "-2","-2" for a wrong barcode and "0","-1" when no line needs it.
        /// </summary>
        public string[] SkanujPozycjeDostawy(string prefix, string index, string barcode, int qty, int dokspId, int userId, bool komis, bool flag)
        {
            var artykul = BazaDanych.Artykuly.FirstOrDefault(a => a.KodKreskowy == barcode);
            if (artykul == null || (!string.IsNullOrEmpty(prefix) && (prefix != artykul.Prefiks || index != artykul.Indeks)))
            {
                return new[] { "-2", "-2" };
            }
            if (BazaDanych.Sprawdzone.ContainsKey(dokspId))
            {
                return new[] { "BŁĄD: dostawa jest już sprawdzona", "0" };
            }
            var pozycja = BazaDanych.Pozycje.FirstOrDefault(p => p.DokspId == dokspId && p.ArtId == artykul.Id && p.IloscDoZebrania > 0);
            if (pozycja == null)
            {
                return new[] { "0", "-1" };
            }
            pozycja.IloscZeskanowana += qty;
            return new[] { "OK", pozycja.IloscDoZebrania.ToString() };
        }

        public DataTable ZwrocBrakiWDostawie(int dokspId)
        {
            var braki = new DataTable();
            braki.Columns.Add("Prefiks");
            braki.Columns.Add("Indeks");
            braki.Columns.Add("Ilość na dokumencie", typeof(decimal));
            braki.Columns.Add("Zeskanowano", typeof(decimal));
            braki.Columns.Add("Brakuje", typeof(decimal));
            foreach (var p in BazaDanych.Pozycje.Where(p => p.DokspId == dokspId && p.IloscDoZebrania > 0))
            {
                braki.Rows.Add(p.Prefiks, p.Indeks, p.IloscDostawy, p.IloscZeskanowana, p.IloscDoZebrania);
            }
            return braki;
        }

        public void UstawStatusSkanowanieZbiorczeDostaw(int dokspId)
        {
            BazaDanych.Sprawdzone[dokspId] = DateTime.Now.ToString();
        }

        public string SprawdzZnacznikSprawdzonejDostawy(int dokspId)
        {
            return BazaDanych.Sprawdzone.TryGetValue(dokspId, out var znacznik) ? znacznik : "";
        }
    }

    /// <summary>
    /// The terminal's warehouse service; the module only holds a field of this type.
    /// </summary>
    public class ZWMagazynTerminal
    {
    }
}
