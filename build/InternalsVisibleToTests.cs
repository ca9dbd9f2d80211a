// Lets the one test project reach the internal classes of every assembly.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
