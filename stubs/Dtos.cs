// Stand-in for the host's SelroTro.MotoDB.Dtos library: an article as the database hands it on.
namespace SelroTro.MotoDB.Dtos
{
    public class SimpleArticleDto
    {
        public int Id { get; set; }
        public string Prefiks { get; set; }
        public string Indeks { get; set; }
        public string KodKreskowy { get; set; }
    }
}
