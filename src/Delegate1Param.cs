/// <summary>
/// Generic void delegates that take one to four arguments of caller-chosen types.
/// </summary>
public delegate void ED_1Param<T1>(T1 arg1);

public delegate void ED_2Param<T1, T2>(T1 arg1, T2 arg2);


public delegate void ED_3Param<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);


public delegate void ED_4Param<T1, T2, T3, T4>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);
