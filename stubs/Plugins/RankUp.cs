// Stand-in of a plugin whose namespaces two scripts name in using directives and use nothing from.
namespace com.ralnevo.rank_up { }
namespace com.ralnevo.rank_up.service { }
namespace com.ralnevo.rank_up.data { }
