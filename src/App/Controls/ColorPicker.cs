/*
 * Implements a pop-up color grid: a fixed 40-entry palette laid out as 5 rows by 8 columns, plus
 * an optional strip under the grid whose index is 40. Reposition shows the control at a position
 * with a starting color and places the focus frame on it. OnPaint draws the grid, the frame and
 * the strip at a scale chosen from the primary screen size. A mouse release or Return/Space picks
 * a cell through SelectIndex, which raises ColorChanged or ColorCommitted and then hides the
 * control and raises Dismissed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace App.Controls
{
public partial class ColorPicker: Control
{
partial void InitializeStyles(ColorPicker picker);
private static Color[] palette;
private int rows;
private int columns;
private int gridWidth;
private int gridHeight;
/// <summary>
/// Ranges from 0 to 40; 0 to 39 are palette cells in row-major order, and 40 is the strip below the
/// grid.
/// </summary>
private int focusIndex;
private Color selectedColor;
private bool allowNoColor;
private int scale;
public event EventHandler Dismissed;
public event EventHandler ColorChanged;
public event EventHandler ColorCommitted;
public ColorPicker()
{
rows=5;
columns=8;
selectedColor=Color.Orange;
allowNoColor=true;
scale=1;
InitializeStyles(this);
Rectangle area=Screen.PrimaryScreen.WorkingArea;
// Either dimension reaching 480 doubles the scale, so a 320 by 480 area gets scale 2.
if(area.Width>=480||Screen.PrimaryScreen.WorkingArea.Height>=480) scale=2; else scale=1;
BackColor=Color.White;
ForeColor=Color.Black;
// At scale 1 the grid is 232 by 145 pixels; at scale 2 it is 464 by 290.
gridWidth=29*columns*scale;
gridHeight=29*rows*scale;
Visible=false;
}
public Color SelectedColor
{
get { return selectedColor; }
set { selectedColor=value; Invalidate(); }
}
public bool AllowNoColor
{
get { return allowNoColor; }
set { allowNoColor=value; }
}
/// <summary>
/// The AllowNoColor setter does not resize, so this must run after changing it; at scale 1 the size
/// is 237 by 150, or 237 by 170 with the strip.
/// </summary>
public void UpdateLayout()
{
Width=gridWidth+5*scale;
Height=gridHeight+5*scale;
if(allowNoColor) Height=gridHeight+25*scale;
}
/// <summary>
/// Hiding only changes Visible and raises no Dismissed event.
/// </summary>
public void Reposition(bool visible,int left,int top,Color color)
{
if(visible)
{
selectedColor=color;
Left=left;
Top=top;
BringToFront();
Focus();
focusIndex=FindColorIndex();
}
Visible=visible;
}
/// <summary>
/// Returns 40 when the color is not in the palette. Color.Equals also tells named colors apart from
/// ARGB colors, so the default Color.Orange never matches a cell.
/// </summary>
private int FindColorIndex()
{
int result=40;
for(int i=0;i<40;i++)
if(selectedColor.Equals(palette[i])) result=i;
return result;
}
protected override void OnPaint(PaintEventArgs e)
{
int cellWidth=gridWidth/columns;
int cellHeight=gridHeight/rows;
// Both dimensions divide evenly by 29 per cell, so this offset works out to 2 times the scale.
int offsetX=(gridWidth-cellWidth*columns)/2+2*scale;
int offsetY=(gridHeight-cellHeight*rows)/2+2*scale;
Graphics g=e.Graphics;
g.Clear(BackColor);
for(int row=0;row<rows;row++)
{
for(int col=0;col<columns;col++)
{
int x=offsetX+col*cellWidth;
int y=offsetY+row*cellHeight;
// The cell index row*columns+col matches the palette's row-major order.
g.FillRectangle(new SolidBrush(palette[row*columns+col]),x+1,y+1,cellWidth-2*scale,cellHeight-2*scale);
if(scale==1)
{
g.DrawRectangle(new Pen(SystemColors.WindowFrame),x+1,y+1,cellWidth-3,cellHeight-3);
if(focusIndex==row*columns+col)
g.DrawRectangle(new Pen(SystemColors.WindowFrame),x,y,cellWidth-1,cellHeight-1);
}
else
{
g.DrawRectangle(new Pen(SystemColors.WindowFrame),x+2,y+2,cellWidth-4,cellHeight-4);
g.DrawRectangle(new Pen(SystemColors.WindowFrame),x+3,y+3,cellWidth-6,cellHeight-6);
if(focusIndex==row*columns+col)
{
g.DrawRectangle(new Pen(SystemColors.WindowFrame),x+1,y+1,cellWidth-2,cellHeight-2);
g.DrawRectangle(new Pen(SystemColors.WindowFrame),x+2,y+2,cellWidth-4,cellHeight-4);
}
}
}
}
if(allowNoColor)
{
if(scale==1)
{
g.DrawRectangle(new Pen(SystemColors.WindowFrame),3,gridHeight+3,gridWidth-3,18);
// The strip is filled with the current color only when that color is not one of the grid cells.
if(FindColorIndex()>=40)
g.FillRectangle(new SolidBrush(selectedColor),4,gridHeight+4,gridWidth-4,17);
if(focusIndex>=40)
g.DrawRectangle(new Pen(SystemColors.WindowFrame),2,gridHeight+2,gridWidth-1,20);
Font font=new Font(Resources.StringResources.GetString(1848),9f,FontStyle.Regular);
Brush brush=new SolidBrush(SystemColors.WindowText);
StringFormat format=new StringFormat();
format.Alignment=StringAlignment.Center;
g.DrawString(Resources.StringResources.GetString(1856),font,brush,new RectangleF(3f,gridHeight+5,gridWidth-3,18f),format);
}
else
{
g.DrawRectangle(new Pen(SystemColors.WindowFrame),6,gridHeight+6,gridWidth-6,36);
g.DrawRectangle(new Pen(SystemColors.WindowFrame),7,gridHeight+7,gridWidth-8,34);
if(FindColorIndex()>=40)
g.FillRectangle(new SolidBrush(selectedColor),8,gridHeight+8,gridWidth-8,34);
if(focusIndex>=40)
{
g.DrawRectangle(new Pen(SystemColors.WindowFrame),4,gridHeight+4,gridWidth-2,40);
g.DrawRectangle(new Pen(SystemColors.WindowFrame),5,gridHeight+5,gridWidth-4,38);
}
Font font=new Font(Resources.StringResources.GetString(1868),9f,FontStyle.Regular);
Brush brush=new SolidBrush(SystemColors.WindowText);
StringFormat format=new StringFormat();
format.Alignment=StringAlignment.Center;
g.DrawString(Resources.StringResources.GetString(1876),font,brush,new RectangleF(6f,gridHeight+10,gridWidth-6,36f),format);
}
}
g.DrawRectangle(new Pen(Color.Black),0,0,Width-1,Height-1);
if(scale==2)
g.DrawRectangle(new Pen(SystemColors.WindowFrame),1,1,Width-3,Height-3);
base.OnPaint(e);
}
/// <summary>
/// Left empty because OnPaint clears the whole area itself.
/// </summary>
protected override void OnPaintBackground(PaintEventArgs pevent)
{ }
/// <summary>
/// Every path ends in CloseUp, so any selection hides the picker, even one that changes nothing.
/// </summary>
private void SelectIndex(int index)
{
if(index<=39)
{
bool changed=selectedColor!=palette[index];
selectedColor=palette[index];
if(changed&&ColorChanged!=null) ColorChanged(this,null);
}
else if(ColorCommitted!=null)
{
ColorCommitted(this,EventArgs.Empty);
}
CloseUp();
}
protected override void OnMouseUp(MouseEventArgs e)
{
base.OnMouseUp(e);
// A release below the grid lands on an index of 40 or more, which SelectIndex treats as the strip.
SelectIndex(HitTestIndex(e.X,e.Y));
}
protected int HitTestIndex(int X,int Y)
{
// At scale 1, X=100 gives 800/232, which truncates to column 3.
int col=X*columns/gridWidth;
// The border strip right of the grid belongs to the last column.
if(col>=columns) col=columns-1;
// Y=150 at scale 1 gives row 5, an index from 40 to 47.
int row=Y*rows/gridHeight;
return row*columns+col;
}
private void CloseUp()
{
Hide();
if(Dismissed!=null) Dismissed(this,EventArgs.Empty);
}
protected override void OnResize(EventArgs e)
{
base.OnResize(e);
Invalidate();
}
protected override void OnParentChanged(EventArgs e)
{
base.OnParentChanged(e);
}
protected override void OnEnabledChanged(EventArgs e)
{
Invalidate();
base.OnEnabledChanged(e);
}
protected override void OnKeyUp(KeyEventArgs e)
{
base.OnKeyUp(e);
if(e.Handled) return;
Keys key=e.KeyCode;
switch(key)
{
case Keys.Return:
case Keys.Space:
SelectIndex(focusIndex);
break;
case Keys.Left:
// Left from the strip (40) goes to cell 39.
if(focusIndex>0) focusIndex--;
Invalidate();
break;
case Keys.Up:
if(focusIndex>=columns) focusIndex-=columns;
Invalidate();
break;
case Keys.Right:
// Right moves through the row ends into the next row and stops at 40.
if(focusIndex<40) focusIndex++;
Invalidate();
break;
case Keys.Down:
// Every cell of the last row (32 to 39) goes to the strip, and Down from 40 stays there. Up from
// 40 goes back to 32.
if(focusIndex>32) focusIndex=40; else focusIndex+=columns;
Invalidate();
break;
}
}
static ColorPicker()
{
// The 40 entries fill 5 rows of 8, indexed row*8+col.
palette=new Color[]
{
Color.FromArgb(0,0,0),
Color.FromArgb(153,51,0),
Color.FromArgb(51,51,0),
Color.FromArgb(0,51,0),
Color.FromArgb(0,51,102),
Color.FromArgb(0,0,128),
Color.FromArgb(51,51,153),
Color.FromArgb(51,51,51),
Color.FromArgb(128,0,0),
Color.FromArgb(255,102,0),
Color.FromArgb(128,128,0),
Color.FromArgb(0,128,0),
Color.FromArgb(0,128,128),
Color.FromArgb(0,0,255),
Color.FromArgb(102,102,153),
Color.FromArgb(128,128,128),
Color.FromArgb(255,0,0),
Color.FromArgb(255,153,0),
Color.FromArgb(153,204,0),
Color.FromArgb(51,153,102),
Color.FromArgb(51,204,204),
Color.FromArgb(51,102,255),
Color.FromArgb(128,0,128),
Color.FromArgb(153,153,153),
Color.FromArgb(255,0,255),
Color.FromArgb(255,204,0),
Color.FromArgb(255,255,0),
Color.FromArgb(0,255,0),
Color.FromArgb(0,255,255),
Color.FromArgb(0,204,255),
Color.FromArgb(153,51,102),
Color.FromArgb(192,192,192),
Color.FromArgb(255,153,204),
Color.FromArgb(255,204,153),
Color.FromArgb(255,255,153),
Color.FromArgb(204,255,204),
Color.FromArgb(204,255,255),
Color.FromArgb(153,204,255),
Color.FromArgb(204,153,255),
Color.FromArgb(255,255,255)
};
}
}


}
