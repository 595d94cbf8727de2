/*
 * Holds a serializable start and end integer pair, set by the constructor.
 */
using System;

[Serializable]
public class ThreadData
{
    public int start;
    public int end;
	
    public ThreadData(int s, int e)
    {
		start = s;
		end = e;
	}
}
