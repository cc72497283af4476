/// <summary>
/// Generic delegates that return TResult from zero to four arguments; TResult comes first in each
/// type parameter list, before the argument types.
/// </summary>
public delegate TResult ED_0Param_Return<TResult>();

public delegate TResult ED_1Param_Return<TResult, T1>(T1 arg1);

public delegate TResult ED_2Param_Return<TResult, T1, T2>(T1 arg1, T2 arg2);

public delegate TResult ED_3Param_Return<TResult, T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);

public delegate TResult ED_4Param_Return<TResult, T1, T2, T3, T4>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);
