// Stand-in for the host's SelroTro.ObiektyDanych library: contractors and branches, the branches
// read from the stand-in store.
using SelroTro.Zwrotnica;
using System.Collections.Generic;
using System.Linq;

namespace SelroTro.ObiektyDanych
{
    public class CLKontrahent
    {
        public int Id { get; set; }
        public string Nazwa { get; set; }
    }

    public class CLFilia
    {
        public int Id { get; set; }
        public CLMagazyn MagazynGlowny { get; set; }

        public CLMagazyn ZwrocMagazynGlowny()
        {
            return MagazynGlowny;
        }
    }

    public class CLMagazyn
    {
        public int NrMagazynu { get; set; }
    }

    public static class CLListaFilii
    {
        /// <summary>
        /// The branches by id; the host's flag has no effect here.
        /// </summary>
        public static Dictionary<int, CLFilia> ZwrocSlownikIdFilia(bool flag)
        {
            return BazaDanych.Filie.ToDictionary(f => f.Id);
        }
    }
}
