/*
 * A popup base class that picks whichever size variant is active, wires its close button, and
 * plays a timed open and close sequence on an animator that only advances while Loop runs.
 * Subclasses fill in the three virtual hooks: PopUpInitialize runs once from Initialize, PopUpLoop
 * runs on every Loop, and PopUpOnActive runs at the end of OpenPopup. Opening fades in the gray
 * backdrop, then the panel fades and scales with an overshoot, and its last step starts the cat
 * sequence. Closing reverses the scale and fade and then deactivates the GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class PopupController : L2_LayoutController
{
   /// <summary>
   /// Renderers listed here fade with alphaController by having their colour alpha set directly,
   /// with RGB always forced to white.
   /// </summary>
   public List<SpriteRenderer> alphaSpriteRenderers = new List<SpriteRenderer>();

   protected Animator animator = new Animator();

   /// <summary>
   /// Local position of Alpha/Cat for each size variant, keyed by the popupSize values that
   /// OpenPopup assigns.
   /// </summary>
   private static Dictionary<string,Vector3> catPosition =
      new Dictionary<string, Vector3>()
      {
         {"Big"    , new Vector3(-368, 304, 0)},
         {"Middle" , new Vector3(-310, 249, 0)},
         {"Small"  , new Vector3(-310, 220, 0)}
      };

   private string popupSize;

   protected UIWidget alphaController;

   public virtual void PopUpLoop()
   {}

   public virtual void PopUpInitialize()
   {}

   public virtual void PopUpOnActive()
   {}

   public override void Initialize()
   {
      // Resolved before the subclass hook runs, so PopUpInitialize and every later animation can
      // use alphaController.
      alphaController = Find("Alpha").GetComponent<UIWidget>();
      PopUpInitialize();
   }

   public override void Loop()
   {
      // The animator is driven only from here with Time.time, so animations advance only while
      // Loop keeps being called.
      animator.Update(Time.time);
      PopUpLoop();
   }

//ポップアップを開くメソッド
   public void OpenPopup()
   {
      // Cancels all five animation names this class uses, so reopening during an open or close
      // sequence does not leave the old callbacks running.
      animator.Cancel("ViewAnimation");
      animator.Cancel("ViewAnimation2");
      animator.Cancel("cat1");
      animator.Cancel("HideAnimation");
      animator.Cancel("HideAnimation2");

      // Big is checked first, then Middle, and Small is the fallback even when its object is
      // inactive, so popupSize is always one of the three catPosition keys.
      if(Find("Alpha/Big").activeSelf)
      {
         popupSize = "Big";
         Find("Alpha/Big/PopUp_Peke").SetOnClickEvent(
            ()=>{Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap",typeof(AudioClip))as AudioClip);HideAnimation();},
            UIButtonMessage.Trigger.OnClick);
      }
      else if(Find("Alpha/Middle").activeSelf)
      {
         popupSize = "Middle";
         Find("Alpha/Middle/PopUp_Peke").SetOnClickEvent(
            ()=>{Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap",typeof(AudioClip))as AudioClip);HideAnimation();},
            UIButtonMessage.Trigger.OnClick);
      }
      else
      {
         popupSize = "Small";
         Find("Alpha/Small/PopUp_Peke").SetOnClickEvent(
            ()=>{Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap",typeof(AudioClip))as AudioClip);HideAnimation();},
            UIButtonMessage.Trigger.OnClick);
      }

      // Cannot throw a missing-key error, because every branch above sets popupSize to a key that
      // exists.
      FindTransform("Alpha/Cat").localPosition = catPosition[popupSize];

      ViewAnimation();
      SetEnable();
      PopUpOnActive();
   }
   //ポップアップを閉じるメソッド
   public void ClosePopup()
   {
      HideAnimation();
   }

//ポップアップを開く際のアニメーション
   private void ViewAnimation()
   {
      // Everything is reset to invisible first, so each open starts from a blank state even if a
      // close was cut short.
      Hide("Alpha/Cat");
      alphaController.alpha = 0;
      FindUISprite("AlphaGray").alpha = 0;
      foreach(SpriteRenderer spriteRenderer in alphaSpriteRenderers)
      {
         spriteRenderer.color = new Color(1,1,1,0);
      }

      // When this backdrop fade completes, its callback starts the second stage.
      animator.Add("ViewAnimation",0.1f,   0 , 0  ,0.5f, Animator.Animation.Linear,
         null, null,
         (r)=>{FindUISprite("AlphaGray").alpha = r;},
         ()=>{ViewAnimationStep2();});
   }
   private void ViewAnimationStep2()
   {
      animator.Add("ViewAnimation",0.1f,   0 , 0  ,1  , Animator.Animation.Linear,
         null, null,
         (r)=>{alphaController.alpha = r;
            foreach(SpriteRenderer spriteRenderer in alphaSpriteRenderers)
            {
               spriteRenderer.color = new Color(1,1,1,r);
            }},
         ()=>{});
      // The scale goes from 0.9 to 1.05 and then from 1.05 to 1, which gives a small overshoot
      // before it settles.
      animator.Add("ViewAnimation2",0.2f,   0 , 0.9f  ,1.05f, Animator.Animation.Linear,
         null, null,
         (r)=>{FindTransform("Alpha").localScale = new Vector3(r,r,r);},
         ()=>{});
      // The completion of the final scale step starts the cat sequence.
      animator.Add("ViewAnimation2",0.1f,   0 , 1.05f  ,1, Animator.Animation.Linear,
         null, null,
         (r)=>{FindTransform("Alpha").localScale = new Vector3(r,r,r);},
         ()=>{catsIn();});
   }
   private void catsIn()
   {
      // Sprites, positions and depth are reset on every open, because the sequence below leaves
      // them in their end state.
      FindUISprite("Alpha/Cat/CatFace").spriteName = "PopUp_CatFace1";
      FindUISprite("Alpha/Cat/RightHand").spriteName = "PopUp_RightHand1";
      FindTransform("Alpha/Cat/CatFace").localPosition = new Vector3(0,-84,0);
      // The left hand starts at depth 6 and is raised to 15 when its first move completes, which
      // changes its draw order partway through the motion.
      FindUISprite("Alpha/Cat/LeftHand").depth = 6;
      FindTransform("Alpha/Cat/LeftHand").localPosition = new Vector3(0,-9,0);
      Show("Alpha/Cat");
      Hide("Alpha/Cat/RightHand");
      animator.Add("cat1", 0.2f,   0.2f , -9  ,9, Animator.Animation.Linear,
         null, null,
         (r)=>{FindTransform("Alpha/Cat/LeftHand").localPosition = new Vector3(0,r,0);},
         ()=>{FindUISprite("Alpha/Cat/LeftHand").depth = 15;});
      animator.Add("cat1", 0.1f ,   0  , 9    , 0   , Animator.Animation.Linear,
         null, ()=>{},
         (r)=>{FindTransform("Alpha/Cat/LeftHand").localPosition = new Vector3(0,r,0);},
         ()=>{});
      animator.Add("cat1", 0.3f ,   0.2f  , -84    , 0   , Animator.Animation.QuadraticOut,
         null, null,
         (r)=>{FindTransform("Alpha/Cat/CatFace").localPosition = new Vector3(0,r,0);},
         null);

      // These Empty steps change no value and are used only as timers; their completion callbacks
      // show the right hand and then swap frames 1 to 2 to 3, and finally switch the face to frame
      // 2.
      animator.Add("cat1",0.5f,0,0,0,Animator.Animation.Empty,
         null, null,
         (r)=>{},
         ()=>{Show("Alpha/Cat/RightHand");});
      animator.Add("cat1",0.05f,0,0,0,Animator.Animation.Empty,
         null, null,
         (r)=>{},
         ()=>{FindUISprite("Alpha/Cat/RightHand").spriteName = "PopUp_RightHand2";});
      animator.Add("cat1",0.05f,0,0,0,Animator.Animation.Empty,
         null, null,
         (r)=>{},
         ()=>{FindUISprite("Alpha/Cat/RightHand").spriteName = "PopUp_RightHand3";
            FindUISprite("Alpha/Cat/CatFace").spriteName = "PopUp_CatFace2";});
   }
//ポップアップを閉じる際のアニメーション
   private void HideAnimation()
   {
      // The panel first scales up from 1 to 1.05, and on completion HideAnimation2 shrinks and
      // fades it.
      animator.Add("HideAnimation",0.1f,   0 , 1  ,1.05f, Animator.Animation.Linear,
         null, null,
         (r)=>{FindTransform("Alpha").localScale = new Vector3(r,r,r);},
         ()=>{HideAnimation2();});
   }
   private void HideAnimation2()
   {
      animator.Add("HideAnimation",0.2f,   0 , 1  ,0.9f, Animator.Animation.Linear,
         null, null,
         (r)=>{FindTransform("Alpha").localScale = new Vector3(r,r,r);},
         ()=>{});
      animator.Add("HideAnimation2",0.2f,   0 , 1  ,0f, Animator.Animation.Linear,
         null, null,
         (r)=>{alphaController.alpha = r;
            // Halving r keeps the backdrop at half the panel's alpha, which matches the 0.5 it was
            // faded to on open.
            FindUISprite("AlphaGray").alpha = r/2;
            foreach(SpriteRenderer spriteRenderer in alphaSpriteRenderers)
            {
               spriteRenderer.color = new Color(1,1,1,r);
            }},
         ()=>{gameObject.SetActive(false);});
   }
}
