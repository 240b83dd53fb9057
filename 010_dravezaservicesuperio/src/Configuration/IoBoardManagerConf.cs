namespace draveza.service.superio.Configuration
{
    /// <summary>
    /// Bound from section IoBoardManagerConf; missing flags stay false, selecting the real drivers.
    /// </summary>
    public class IoBoardManagerConf
    {
        public bool FakeBoard { get; set; }

        public bool FakeCF330 { get; set; }

        public bool FakeWynide { get; set; }
    }
}
