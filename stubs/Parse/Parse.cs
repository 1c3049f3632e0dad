// Stand-in for the Parse SDK: the project only writes "using Parse;" and calls none of its members.
namespace Parse {
	class ParseUnused {}
}
