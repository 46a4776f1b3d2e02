// Stand-in for the PlayMaker "ConditionalExpression" action add-on (PlayMaker.ConditionalExpression). The game only
// names it so that builds keep it; this stand-in evaluates nothing and finishes as soon as its state is entered.
using HutongGames.PlayMaker;

namespace PlayMaker.ConditionalExpression
{
    public partial class ConditionalExpression : FsmStateAction
    {
        public ConditionalExpression()
        {
        }

        public override void OnEnter()
        {
            Finish();
        }
    }
}
