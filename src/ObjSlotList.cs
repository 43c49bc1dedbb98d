/*
 * Keeps objects in a list of slots addressed by stable integer indices, and reuses freed slots
 * through a free list threaded through the slots themselves. add takes the most recently freed
 * slot or appends a new one, del pushes a slot onto the free list, and get reports empty slots as
 * null.
 */
using System.Collections.Generic;

public class ObjSlot
{
	/// <summary>
	/// In a used slot this holds the slot's own index. In a free slot it holds the index of the
	/// next free slot, or -1 at the end of the chain.
	/// </summary>
	public int freeslot; /// slots have a free list type link
	public object v;
	public ObjSlot(int slot, object o) {freeslot=slot; v=o;}
}

public class FreeList : List<ObjSlot> {
	/// <summary>
	/// Head of the free list, which is not stored in the list itself. A freeslot of -1 means there
	/// is no free slot.
	/// </summary>
	private	ObjSlot m_kFreeSlot = new ObjSlot(-1,null);
	public void UnitTest()
	{
		int nIndex1 = add(10000);
		
		Log.Debug("add index " + nIndex1);

		int nIndex2 = add(10001);
		Log.Debug("add index " + nIndex2);
		
		int nIndex3 = add(10002);
		Log.Debug("add index " + nIndex3);
		
		int nIndex4 = add(10003);
		Log.Debug("add index " + nIndex4);
		
		int nIndex5 = add(10004);
		Log.Debug("add index " + nIndex5);
		

		del(nIndex3);
		del(nIndex5);
		
		Log.Debug("del(nIndex4) FreeList Content Begin " + Count);
		for(int nIter = 0; nIter < Count ;++nIter)
		{
			Log.Debug("FreeList Index " + nIter + " " + this[nIter].v);
		}
		
	
		
		del(nIndex4);
		int nIndex6 = add(10005);
		Log.Debug("after del , add index " + nIndex6);
		
		
		int nIndex7 = add(10006);
		Log.Debug("after del ,add index " + nIndex7);

		del(nIndex6);
		Log.Debug("del(nIndex5) FreeList Content Begin " + Count);
		for(int nIter = 0; nIter < Count ;++nIter)
		{
			Log.Debug("FreeList Index " + nIter + " " + this[nIter].v);
		}


		int nIndex8 = add(10007);
		Log.Debug("after del ,add index " + nIndex8);
		
		int nIndex9 = add(10008);
		Log.Debug("after del ,add index " + nIndex9);
		
		
		Log.Debug("FreeList Content Begin " + Count);
		for(int nIter = 0; nIter < Count ;++nIter)
		{
			Log.Debug("FreeList Index " + nIter + " " + this[nIter].v);
		}
		
	}
	
	public int add(object o) 
	{ 
		ObjSlot fs=m_kFreeSlot;
		
		if (fs.freeslot ==-1) 
		{
			Add(new ObjSlot(Count, o)); 
			return Count-1;
		} 
		else
		{ 
			// Example: with slots 0 to 4 in use, del(2), del(4) and del(3) leave the chain 3, 4,
			// 2, so the next three adds return 3, then 4, then 2.
			int i=fs.freeslot;
			fs.freeslot=this[i].freeslot;
			this[i].v=o;
			this[i].freeslot=i;
			return i;
		}
	}
	
	public void del(int i) 
	{ 
		ObjSlot fs=m_kFreeSlot;
		this[i].freeslot=fs.freeslot;
		this[i].v=null; 
		fs.freeslot=i; 
	}
	
	public bool get(int i, out object o) 
	{
		if (i < 0 || i >= Count)
			throw new System.ArgumentOutOfRangeException();

		ObjSlot os=this[i];
		o=os.v; 
		// A slot holding null counts as empty, so storing null through add or set looks the same
		// as a freed slot.
		return os.v!=null; 
	}

	public object get(int i)
	{
		object obj;
		if (get(i,out obj))
			return obj;
		return null;
	}
	
	public void set(int i, object o)
	{
		ObjSlot os=this[i]; 
		os.v=o; 	
	}
	
	
}
