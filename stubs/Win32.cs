// Stand-in for the Win32 API: windows as records in a table, and the messages sent and posted to them.
internal struct tagRECT { }
