using UnityEngine;

[System.Serializable]
public class AnimatedTexture : MonoBehaviour {
    
    public int colCount  =  4;
    public int rowCount  =  4;
    
    //Row Index and Col Index // Which are normally set as "0"
    public int rowNumber; //zero indexed
    public int colNumber; //zero indexed
    
    public int totalCells  =  4;
    public int fps  =  10;
    public Vector2 offset;
    public float startTime;
    
    public virtual void OnEnable (){
        startTime = Time.time;    
               
    }
    
    public virtual void Update (){       
            
        SetSpriteAnimation(colCount,rowCount,rowNumber,colNumber,totalCells,fps);
          
    }
      
    //SpriteAnimation
    public virtual void SetSpriteAnimation ( int colCount ,   int rowCount ,   int rowNumber ,   int colNumber ,   int totalCells ,   int fps  ){      
        //Calculate index
        int index = (int)((Time.time-startTime) * fps);
        //Repeat when exhausting all cells
        index = index % totalCells;    
    
        //Size of every cell
        float sizeX = 1.0f / colCount;
        float sizeY = 1.0f / rowCount;
        var size  =  new Vector2(sizeX,sizeY);
        
        //split into horizontal and vertical index
        var uIndex = index % colCount;
        var vIndex = index / colCount;
     
        offset = new Vector2((uIndex+colNumber)*size.x, (1.0f - size.y) - (vIndex + rowNumber) * size.y); 
        renderer.material.SetTextureOffset ("_MainTex", offset);
        renderer.material.SetTextureScale ("_MainTex", size);
        
    }
}
