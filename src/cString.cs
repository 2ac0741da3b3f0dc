/*
 * Reads fields from command strings whose fields are separated by commas, and ends at the first
 * space. A field can be fetched by its position, or by a key that follows a comma, such as
 * ",d0.5,t2". Numbers are then parsed from that field, skipping any letters.
 */
using UnityEngine;

public class cString {
	//attr & command
	string s;
	public cString(string ss){
		s = ss;
	}

	//get float by index
	public float Float(int part){
		// The by-key lookups return the key too, so "d0.5" is parsed; its letters are skipped.
		return new cString(Part(part)).Float();
	}
	//get float by key
	public bool Float(string c,out float r){
		string part = Part (c);
		if(part==""){
			r = 0;
			return false;
		} else {
			r = new cString(part).Float();
			return true;
		}
	}
	//get float by s
	public float Float(){
		float r = 0;
		bool plus= true;
		int mul = 10;
		int div = 1;
		for(int i =0;i<s.Length;i++){
			switch(s[i]){
			case '-':plus = false;break;
			case '.':mul = 1;div = 10;break;
			case ',':case ' ':i = s.Length;break;
			default:
				if(s[i]>='0'&&s[i]<='9'){
					// After '.', each digit is divided by a growing power of ten. For "12.25" the
					// value goes 1, 12, 12.2, 12.25.
					r = r*mul+1f*(s[i]-'0')/div;
					if(mul==1)div *= 10;
				}
				break;}
		}
		r = plus?r:-r;
		return r;
	}

	//get int by index
	public int Int(int part){
		return new cString(Part(part)).Int();
	}
	//get int by key
	public bool Int(string c, out int r){
		string part = Part (c);
		if(part==""){
			r = 0;
			return false;
		} else {
			r = new cString(part).Int();
			return true;
		}
	}
	//get int by s
	public int Int(){
		int r = 0;
		bool plus= true;
		for(int i =0;i<s.Length;i++){
			switch(s[i]){
			case '-':plus = false;break;
			// Stops at '.', so "1.9" reads as 1.
			case ',':case '.':case ' ':i = s.Length;break;
			default:
				if(s[i]>='0'&&s[i]<='9'){
					r = r*10+(s[i]-'0');
				}
				break;}
		}
		r = plus?r:-r;
		return r;
	}

	//get string by index
	public string Part(int index){
		int from = 0;
		int to = s.Length;
		int count = 0;
		// Field n lies between comma n and comma n+1. For "a,b,c", index 0 gives "a" and index 2
		// gives "c". Any index past the last comma gives "".
		for(int i=0;i<s.Length;i++){
			if(s[i]==','){
				count++;
				if(count==index){
					from = i+1;
				}else if (count==index+1){
					to = i;
					break;
				}
			}
			else if(s[i]==' '){
				to = i;
				break;
			}
		}
		string re = "";
		if(count>=index){
			re = s.Substring(from,to-from);
		}
		return re;
	}
	//get string by key
	public string Part(string c)
	{
		int from = 0;
		int to = s.Length;
		bool got = false;
		for(int i=0;i<s.Length;i++){
			if(s[i]==','){
				if(got){
					to = i;
					break;
				}
                if(i+c.Length<s.Length&&s.Substring(i+1,c.Length)==c){
					int tmp = i+c.Length+1;
					if(tmp<s.Length){
						// A following letter means a longer key, so "d" does not match "dt". The
						// key must follow a comma, so a key at the very start is not found.
						if(s[tmp]>='a'&&s[tmp]<='z')continue;
						if(s[tmp]>='A'&&s[tmp]<='Z')continue;
					}
					from = i+1;
					got = true;
				}
			}
			else if(s[i]==' '){
				to = i;
				break;
			}
		}
		string re = "";
		if(got){
			re = s.Substring(from,to-from);
		}
		return re;
	}
}
