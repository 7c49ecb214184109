// Stand-in for UnityEngine (not Unity): the tests may set and read the host-side internals.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
