// Stand-in for ATL's CString classes.
namespace ATL
{
    internal struct am { }

    internal struct bj { }
}
