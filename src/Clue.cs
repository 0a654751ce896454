/*
 * Generates and checks knights-and-liars puzzles: each player makes one statement about which
 * other players are honest or lie. A statement holds when its Check returns true for an honesty
 * assignment. An assignment is consistent when every honest player's statement holds and every
 * liar's statement fails. Liar draws random statements until exactly one assignment with the
 * requested number of liars is consistent. It then strips statements for as long as that
 * uniqueness survives, so the printed puzzle still has a single answer.
 */
using UnityEngine;

/// <summary>
/// player is the speaker, and p1 to p3 are the players the statement refers to; all indices are
/// zero-based.
/// </summary>
public abstract class Clue{
    public int player;
    public int p1;
    public int p2;
    public int p3;
    public int cnt;
    public bool v;
    public bool useless;
    public abstract string Print();
    public abstract bool Check(bool[] honest);
    /// <summary>
    /// Turns a zero-based index into the one-based label shown in the text, so P(0) is "p1".
    /// </summary>
    public string P(int i){return "p"+(i+1).ToString();}
    public void Set(int i, int j=0,int k=0, int c=0){p1=i;p2=j;p3=k;cnt = c;}
}
public class SelfIsHonest : Clue
{
    /// <summary>
    /// Marked useless so RemoveClue skips it. Its Check returns the speaker's own honesty, which
    /// always equals the value Liar.Check compares it with, so it holds under every assignment and
    /// narrows nothing.
    /// </summary>
    public SelfIsHonest(int max, int p){
        player = p;
        useless = true;
    }
    public override string Print(){
        return P(player)+" talk . me be honestperson";
    }
    public override bool Check(bool[] honest){
        return honest[player];
    }
}


public class IsHonest : Clue
{
    public IsHonest(int max, int p){
        player = p;
        // Redraws until the target differs from the speaker; integer Random.Range excludes max, so
        // max must be at least 2 or the loop never ends.
        do{
            p1 = Random.Range(0,max);    
        }while(p1 == p);
    }
    public override string Print(){
        return P(player)+" talk . "+P(p1)+" be honestperson";
    }
    public override bool Check(bool[] honest){
        return honest[p1];
    }
}

public class IsLiar : Clue
{
    public IsLiar(int max, int p){
        player = p;
        do{
            p1 = Random.Range(0,max);    
        }while(p1 == p);
    }
    public override string Print(){
        return P(player)+" talk . "+P(p1)+" be liar";
    }
    public override bool Check(bool[] honest){
        return !honest[p1];
    }
}

public class IsSame : Clue
{
    public IsSame(int max, int p){
        player = p;
        // Needs at least three players to find two distinct targets besides the speaker; the swap
        // then stores them in ascending order for the printed text.
        do{
            p1 = Random.Range(0,max);    
            p2 = Random.Range(0,max);    
        }while(p1 == p2 || p1 == p || p2 == p);
        if(p1 > p2){int tem = p1;p1 = p2;p2 = tem;}
    }
    public override string Print(){
        return P(player)+" talk . "+P(p1)+" and "+P(p2)+" be same";
    }
    public override bool Check(bool[] honest){
        return honest[p1] == honest[p2];
    }
}

public class IsDiffer : Clue
{
    public IsDiffer(int max, int p){
        player = p;
        do{
            p1 = Random.Range(0,max);    
            p2 = Random.Range(0,max);    
        }while(p1 == p2 || p1 == p || p2 == p);
        if(p1 > p2){int tem = p1;p1 = p2;p2 = tem;}
    }
    public override string Print(){
        return P(player)+" talk . "+P(p1)+" and "+P(p2)+" be different";
    }
    public override bool Check(bool[] honest){
        return honest[p1] != honest[p2];
    }
}

public class Has1Liar : Clue
{
    public Has1Liar(int max, int p){
        player = p;
        do{
            p1 = Random.Range(0,max);    
            p2 = Random.Range(0,max);    
            p3 = Random.Range(0,max);    
        }while(p1 == p2  || p1 == p3 || p2 ==p3 || p1 == p || p2 == p ||p3 ==p);
        // Three compare-swaps sort the targets ascending: (5, 2, 3) becomes (2, 5, 3), is
        // unchanged by the second test, then becomes (2, 3, 5).
        if(p1 > p2){int tem = p1;p1 = p2;p2 = tem;}
        if(p1 > p3){int tem = p1;p1 = p3;p3 = tem;}
        if(p2 > p3){int tem = p2;p2 = p3;p3 = tem;}
    }
    public override string Print(){
        return P(player)+" talk . "+P(p1)+" . "+P(p2)+" and "+P(p3)+" exact have 1 liar";
    }
    public override bool Check(bool[] honest){
        int liars = 0;
        if(!honest[p1])liars ++;
        if(!honest[p2])liars ++;
        if(!honest[p3])liars ++;
        return liars==1;
    }
}

public class Has2Liar : Clue
{
    public Has2Liar(int max, int p){
        player = p;
        do{
            p1 = Random.Range(0,max);    
            p2 = Random.Range(0,max);    
            p3 = Random.Range(0,max);    
        }while(p1 == p2  || p1 == p3 || p2 ==p3 || p1 == p || p2 == p ||p3 ==p);
        if(p1 > p2){int tem = p1;p1 = p2;p2 = tem;}
        if(p1 > p3){int tem = p1;p1 = p3;p3 = tem;}
        if(p2 > p3){int tem = p2;p2 = p3;p3 = tem;}
    }
    public override string Print(){
        return P(player)+" talk . "+P(p1)+" . "+P(p2)+" and "+P(p3)+" exact have 2 liar";
    }
    public override bool Check(bool[] honest){
        int liars = 0;
        if(!honest[p1])liars ++;
        if(!honest[p2])liars ++;
        if(!honest[p3])liars ++;
        return liars==2;
    }
}


public class Least1 : Clue
{
    public Least1(int max, int p){
        player = p;
        do{
            p1 = Random.Range(0,max);    
            p2 = Random.Range(0,max);    
        }while(p1 == p2 || p1 == p || p2 == p);
        if(p1 > p2){int tem = p1;p1 = p2;p2 = tem;}
    }
    public override string Print(){
        return P(player)+" talk . "+P(p1)+" and "+P(p2)+" have no less 1 liar";
    }
    public override bool Check(bool[] honest){
        return !honest[p1] || !honest[p2];
    }
}

public class Most1 : Clue
{
    public Most1(int max, int p){
        player = p;
        do{
            p1 = Random.Range(0,max);    
            p2 = Random.Range(0,max);    
        }while(p1 == p2 || p1 == p || p2 == p);
        if(p1 > p2){int tem = p1;p1 = p2;p2 = tem;}
    }
    public override string Print(){
        return P(player)+" talk . "+P(p1)+" and "+P(p2)+" have no more 1 liar";
    }
    public override bool Check(bool[] honest){
        // "At most one liar" between two players means at least one of them is honest.
        return honest[p1] || honest[p2];
    }
}






public class Liar 
{
    public int playerCount;
    public int liarCount;
    public Clue[] clues;
    public bool[] honest;
    public bool[] guess;
    public bool[] solution;
    public int solutionCount;
    public string state = "";
    public Liar(int p, int l){
        playerCount = p;
        liarCount = l;
        clues = new Clue[p];
        honest = new bool[p];
        solution = new bool[p];
        guess = new bool[p];
        solutionCount = 2;
        // Every player starts with the neutral statement and a guess of honest.
        for(int i = 0; i < p; i++){
            clues[i] = new SelfIsHonest(playerCount, i);
            guess[i] = true;
        }
        do{
            for(int i = 0; i < p; i++){
                // r runs from 0 to 11. The first four statement kinds each come up with
                // probability 2/12, and the last four with 1/12 each. Any player may draw a
                // three-target statement, so p must be at least 4.
                int r = Random.Range(0,12);
                if(r == 0 || r ==1)
                    clues[i] = new IsHonest(p, i);
                if(r == 2 || r ==3)
                    clues[i] = new IsLiar(p, i);
                if(r == 4 || r ==5)
                    clues[i] = new IsSame(p, i);
                if(r == 6 || r ==7)
                    clues[i] = new IsDiffer(p, i);
                if(r == 8)
                    clues[i] = new Has1Liar(p, i);
                if(r == 9)
                    clues[i] = new Has2Liar(p, i);
                if(r == 10)
                    clues[i] = new Least1(p, i);
                if(r == 11)
                    clues[i] = new Most1(p, i);
            }
            // Check expects every entry to be honest on entry; it flips entries to false only
            // inside its own recursion and restores them afterwards.
            for(int j =0; j < p; j++)honest[j] = true;
            solutionCount = 0;
            Check(-1, liarCount);
            // Once the puzzle is pruned, a final pass with full set logs the unique assignment and
            // leaves it in solution.
            if(solutionCount == 1){
                RemoveClue();
                Print();
                solutionCount = 0;
                Check(-1, liarCount, true);
                break;
            }
        }while(solutionCount != 1);
    }

    /// <summary>
    /// Greedily swaps statements for the neutral one. A swap that keeps exactly one consistent
    /// assignment is kept, and the scan restarts from the first player through recursion; otherwise
    /// the original statement is put back. Neutral statements are skipped, so each recursion level
    /// removes one more statement, and the recursion stops once no statement can go.
    /// </summary>
    public void RemoveClue()
    {
         for(int i = 0; i < clues.Length; i++ ){
            if(clues[i].useless) continue;
            Clue removed = clues[i];
            clues[i] = new SelfIsHonest(playerCount, i);
            solutionCount = 0;
            Check(-1, liarCount);
            if(solutionCount == 1){
                RemoveClue();
                break;
            }
            else
                clues[i] = removed;
        }
    }

    /// <summary>
    /// Tries every set of exactly liarsLeft further liars among indices above n, in increasing
    /// order, so each combination is visited once; n = -1 starts at player 0. A complete set is
    /// counted in solutionCount when each statement's truth equals its speaker's honesty, and it is
    /// then copied to solution, which ends up holding the last match found.
    /// </summary>
    public void Check(int n, int liarsLeft, bool full = false){
        // Prunes when too few indices remain. With 5 players, n = 3 and 2 liars left, 3 + 2 + 1 =
        // 6 > 5, because only index 4 is left to hold two liars.
        if(n+liarsLeft+1 > playerCount)return;
        if(liarsLeft == 0){
            string txt = "";
            for(int i = 0; i < playerCount; i++){
                txt = txt+i.ToString()+":"+honest[i]+" ";
            }
            for(int i = 0; i < playerCount; i++){
                if(clues[i].Check(honest) != honest[i])
                    {
                        return;
                    }
            }
            solutionCount ++;
            if(full)
            Debug.Log(txt+" valid");
            for(int i = 0; i < playerCount;i++){
                solution[i] = honest[i];
            }
        }
        else
        {
            for(int i = n+1 ; i < playerCount; i++){
                honest[i] = false;
                Check(i, liarsLeft -1, full);
                // Restores the entry so the caller's assignment is unchanged when the recursion
                // returns.
                honest[i] = true;
            }
        }
    }

    public void Print(){
        Debug.Log(playerCount.ToString()+ " player "+liarCount.ToString()+" liar");
        for(int i = 0; i < playerCount; i++){
            Debug.Log(clues[i].Print());
        }

    }

    /// <summary>
    /// Counts the players currently marked as liars in guess.
    /// </summary>
    public int Count(){
        int cnt = 0;
        foreach(var i in guess){
            if(!i) cnt ++;
        }
        return cnt;
    }
}
