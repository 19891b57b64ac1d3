// Stand-in for an installed product that RunVerCheck2 checks: an exe that does nothing and only carries a file
// version (FileVersion 3.1.3.0, read by RunVerCheck2's getVersion as the four-part version 3.1.3.0).
using System.Reflection;

[assembly: AssemblyFileVersion("3.1.3.0")]
[assembly: AssemblyInformationalVersion("3.1.3.0")]

class SampleProduct
{
    static void Main()
    {
    }
}
