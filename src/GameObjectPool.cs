/*
 * Keeps a stack of objects made by a factory delegate. The constructor fills it with count
 * objects, and pop refills it with another count when empty. A count of 0 leaves pop with nothing
 * to return, so Stack.Pop throws. push does not check for duplicates, so an object pushed twice is
 * handed out by two later pops.
 */
using System.Collections.Generic;

public class GameObjectPool<T> where T : class {
		
	public delegate T Func();

	private short count;
	private Func create_fn;	
	private Stack<T> objects;

	// constructor
	public GameObjectPool(short count, Func fn) {		
		this.count = count;
		this.create_fn = fn;

		this.objects = new Stack<T> (this.count);
		this.allocate ();
	}

	void allocate() {
		for(int i=0;i<this.count;++i)  {
			this.objects.Push(this.create_fn());			
		}
	}

	//do a lazy allocation
	public T pop() {
		if(this.objects.Count <= 0) {			
			this.allocate();
		}

		return this.objects.Pop ();
	}

	public void push(T obj) {		
		this.objects.Push (obj);
	}
}
