/*
 * A single tile on the game grid: it stores its tile type and its current row and column, and it
 * switches child objects to show an idle, clicked or hinted look. RefreshPosition tweens the tile
 * to the centre of its cell, and Remove shrinks it to nothing and then recycles its GameObject.
 * The click and hint setters share the highlight object and its sprite colour, so the order in
 * which they are set decides what is shown.
 */
using UnityEngine;
using Quarafen.Pikachu.Manager;

namespace Quarafen.Pikachu.View
{
	public class Block : BaseView
	{
		public static readonly int WIDTH = 90;
		public static readonly int HEIGHT = 90;

		public static readonly Color clickColor = Color.white;
		public static readonly Color hintColor = new Color (0f, 1f, 0.21568628f, 1f);

		public const float TIME_REMOVE = 0.1f;
		public const float TIME_TRANSLATE = 0.2f;

		public Animator HintAnimator;
		public GameObject OnStateRefObject;
		public GameObject ClickStateRefObject;
		public GameObject ContentRefObject;

		public int type;
		public int row;
		public int column; 

		/// <summary>
		/// The cell the last finished move tween reached; it changes only when that tween
		/// completes.
		/// </summary>
		public int lastRow;
		public int lastColumn; 

		private bool _isClick;
		public bool IsClick {
			get{ 
				return _isClick;
			}
			set{
				_isClick = value;
				if(OnStateRefObject != null)
				{
					// The idle look shows only when the tile is neither clicked nor hinted, and
					// the highlight object shows in all other cases.
					OnStateRefObject.SetActive(!(_isClick || _isHint));
				}
				if(ClickStateRefObject != null)
				{
					ClickStateRefObject.SetActive(_isClick || _isHint);
					tk2dSprite sprite = ClickStateRefObject.GetComponent<tk2dSprite>();
					if(sprite != null)
					{
						if( _isHint )
						{
							sprite.color = hintColor;
						}

						// This check runs after the hint check, so a tile that is both clicked and
						// hinted shows clickColor.
						if( _isClick )
						{
							sprite.color = clickColor;
						}
					}
				}
				if(ContentRefObject != null)
				{
					ContentRefObject.SetActive(true);
				}
			}
		}

		private bool _isHint;
		public bool IsHint {
			get{ 
				return _isHint;
			}
			set{
				// This setter ignores _isClick, so clearing the hint hides the highlight and
				// resets its colour to clickColor even while the tile is clicked.
				_isHint = value;
				if(OnStateRefObject != null)
				{
					OnStateRefObject.SetActive(!_isHint);

				}
				if(ClickStateRefObject != null)
				{
					ClickStateRefObject.SetActive(_isHint);
					tk2dSprite sprite = ClickStateRefObject.GetComponent<tk2dSprite>();
					if(sprite != null)
					{
						if( _isHint )
						{
							sprite.color = hintColor;
						}
						else
						{
							sprite.color = clickColor;
						}
					}
				}
				if(HintAnimator != null)
				{		
					HintAnimator.SetBool("hint", _isHint);	
				}
			}
		}

		//Vị trí thay đổi theo hiệu ứng tween
		public void RefreshPosition ()
		{
			// A move starts only when the cell differs from the last completed one; a call made
			// before the tween finishes starts another move to the same cell.
			if (lastRow != row || lastColumn != column) {

				// Cell centre: with Left 0, column 2 gives x = (0 + 180 + 45) * scaleBlock.x.
				Vector3 pos = new Vector3 ((GameConfig.Left + column * WIDTH + WIDTH / 2) * GameConfig.scaleBlock.x, (GameConfig.Top - row * HEIGHT - HEIGHT / 2 + GameView.OFFSET_Y) * GameConfig.scaleBlock.y);

				LeanTween.move (gameObject, pos, TIME_TRANSLATE).setLoopOnce ().setOnComplete (() => {
					lastRow = row;
					lastColumn = column;
				});
			}
		}

		public void Remove ()
		{
			// After a scale to zero over TIME_REMOVE seconds, Destroy(this) removes only this
			// Block component, and the GameObject itself is then passed to Recycle.
			LeanTween.scale (gameObject, Vector3.zero, TIME_REMOVE).setOnComplete (() => {
				Destroy (this);
				gameObject.Recycle ();
			});

		}
	}
}
