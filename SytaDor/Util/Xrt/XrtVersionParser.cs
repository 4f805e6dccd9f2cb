using System;

namespace SytaDor.Util.Xrt
{
    /// <summary>
    /// Splits a packed 64-bit XRT software version into its fields, laid out as in NtiBootEvent:
    /// major from bit 40 up, minor in bits 32-39, release in bits 24-31, QPR in bits 16-23 and
    /// the build number in the low 16 bits.
    /// </summary>
    public class XrtVersionParser
    {
        private readonly int major;
        private readonly int minor;
        private readonly int release;
        private readonly int qpr;
        private readonly int build;

        public XrtVersionParser(long version)
        {
            major = (int)(version >> 40);
            minor = (int)((version >> 32) & 0xFF);
            release = (int)((version >> 24) & 0xFF);
            qpr = (int)((version >> 16) & 0xFF);
            build = (int)(version & 0xFFFF);
        }

        /// <summary>
        /// The version as "major.minor.release.qpr.build", for example 1.4.0.0.507.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0}.{1}.{2}.{3}.{4}", major, minor, release, qpr, build);
        }
    }
}
