// Stand-in of the outside namespaces chipmunk.Scripts and chipmunk.Components: the scripts name them and use nothing
// from them; each holds one empty type, since an empty namespace does not reach the assembly.
namespace chipmunk.Scripts { public static class Placeholder { } }
namespace chipmunk.Components { public static class Placeholder { } }
