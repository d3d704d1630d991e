/*
 * Holds the text tables behind the dialog box. LoadNPCDialogText appends the lines for a dialog id
 * to the Dialog queue. It can also set the follow-up map event queued on close, play a sound, or
 * turn the entry into a yes/no question by setting the reply ids, the pending-answer flag and the
 * yes/no panel. A few ids pick their lines from save data such as gold, quest items or party size.
 * LoadSignText appends the single line for a sign index; both methods only append, so callers show
 * the first page afterwards with LoadNextDialogPart.
 */
using System;
using UnityEngine;

public partial class DialogWindow : MonoBehaviour
{
    /// <summary>
    /// The reply ids are cleared first so that a previous question's targets don't carry over.
    /// yesnoanswerreq is only set here by question ids; Load, Yes and No clear it.
    /// </summary>
    private void LoadNPCDialogText(int which)
	{
		yesanswer = 0;
		noanswer = 0;

		// Any id without a case falls to default, which adds one placeholder line and sets no
		// event.
		switch (which)
		{
			case 3:
				Dialog.Add("我们的王国遭到了攻击！");

				Dialog.Add("理查德王被女巫王阿斯特拉绑架了。");

				Dialog.Add("能够击败阿斯特拉和她的军队的力量就藏在5枚元素宝石之中。");

				Dialog.Add("你必须收集5枚宝石，然后前往混沌山击败阿斯特拉并拯救国王。");

				Dialog.Add("第一颗宝石据说是在森林里的强盗手上。");

				Dialog.Add("请收下我们仅有的500黄金。祝你好运！");

				// mapevent only records the id. Close queues the event after the last page, so the
				// story step happens once the player has read every line.
				mapevent = 3;
				break;

            case 4:
                Dialog.Add("找到宝石，拯救理查德王！");
                mapevent = 4;
                break;

            // Ids 4 and 5 both lead to map event 4 but add different lines.
            case 5:
                Dialog.Add("抱歉罗纳德已经离开了。");

                Dialog.Add("他好像说自己失去搜索元素宝石了。");

                Dialog.Add("如果遇见的话也许你可以帮助他一起搜索。");

                mapevent = 4;
                 break;

		        case 6:
		            Dialog.Add("城镇被哥布林攻陷了！");

		            Dialog.Add("我们得想办法解决他们。让我祝你一臂之力。");

		            mapevent = 7;
		            break;

		case 7:
		    Dialog.Add("你打的不错。你是从哪来的?");

		    Dialog.Add("啊，算了……你看上去是个不好惹的家伙，但是如果你需要帮助的话可以去本地酒馆雇佣战士。如果你需要我的话就来这里好了。");

		    mapevent = 9;
		    break;

		// Entries that don't set mapevent leave it unchanged, normally the 0 that Load set, so
		// closing them triggers nothing.
		case 10:
			Dialog.Add("在城镇中的敌人被消灭之前我们不能放任进去。");
			break;

        // DoorLocked uses this entry for every locked shop door.
        case 11:
            Dialog.Add("大门锁上了。");
            break;

        // Entries 20 to 31 each add one or two lines and set no event or question.
        case 20:
                Dialog.Add("每次升级你都可以选择提升一个技能或是学习一个新技能。");

                Dialog.Add("如果选择不学习技能，只要你还有空闲技能槽以后还可以重新学习。");
                break;

        case 21:
                Dialog.Add("你可以在酒馆雇佣更多队伍成员。");

                Dialog.Add("当你将同伴移除队伍后他们有可能会出现在另一间酒馆中。");
                break;

        case 22:
                Dialog.Add("你可以前往教堂恢复生命值与能量……但是要支付一点香火钱。");
                break;

        case 23:
                Dialog.Add("队伍中需要拥有一名治疗员，否则你将需要携带从药水商店购买的治疗药剂。");
                break;

        case 24:
                Dialog.Add("地图界面下方的包裹图标指向你的物品栏。");
                break;

		case 25:
				Dialog.Add("密切关注队伍信息才能更好保护弱小的队伍成员。");
				Dialog.Add("在战斗开始时记得将弱小的队伍成员安放在后排。");
				break;

		case 26:
				Dialog.Add("没有角色数据的概念，所有东西都是技能。");
				Dialog.Add("技能提升后你将能够增加自身在相对领域中的专精度。");
				break;

        case 27:
				Dialog.Add("嘿！知道可以通过点击单位界面中的角色名称更改自己的姓名么?还蛮帅的哦?");
				break;

		case 28:
				Dialog.Add("你可以在武器店购买武器。");
				Dialog.Add("但是，特定武器需要有精通某种技能的职业才能熟练使用。");
				break;

        case 29:
			    Dialog.Add("护甲能够帮助防御抵消武器伤害。");
                Dialog.Add("但是有些护甲会影响到你在战场上的行动能力。");
            break;

        case 30:
                Dialog.Add("饰品商店出售戒指与护符。");
			    Dialog.Add("你只可以装备两枚戒指或者护符，这些物品能够显著提升特定技能。");
		        break;

        case 31:
            Dialog.Add("你可以在当铺出售道具。");
            Dialog.Add("当铺里面有时候还会有稀有道具，所以要记得时不时回去看看。");
            break;

		case 34:
		        Dialog.Add("有何贵干?这是我们的戒指？");
		    break;

		case 35:
		        Dialog.Add("我的戒指呢?好像出去打猎的时候掉掉了。");
		        Dialog.Add("如果在森林里看见一枚金戒指的话请务必记得带回来。");
                break;

		// Question entry: the line shows, Close refuses to close, and Yes loads 38 while No loads
		// 37. Example: choosing yes appends 38's two lines, plays sound 24 at once, and sets map
		// event 11 for when those lines are closed.
		case 36:
				Dialog.Add("嘿你找到我的戒指了！请还给我。");
				yesanswer = 38;
				noanswer = 37;
		        yesnoanswerreq = true;
				// Load has already hidden this panel, so turning it on here leaves it visible for
				// the question.
				Ptr_YesNoBG.SetActive(true);
		break;

		case 37:
		        Dialog.Add("不?谁找到归谁的吗?");
		    break;

		// The sound plays when the reply is loaded, before its lines have been read.
		case 38:
				Dialog.Add("哇哦，谢了！");
				Dialog.Add("嘿我正要去酒馆。如果需要我的话可以去那里找我。");

		        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(24);

				mapevent = 11;
		    break;

		case 39:
				Dialog.Add("钱钱钱钱钱钱钱。我爱钱！");
				Dialog.Add("你知道除了钱以外我还有一个心仪之物么?一枚金戒指。");
				Dialog.Add("如果找到金戒指的话请带给我，我会给你奖励的。");
		break;

		// Same question pattern: yes loads 42, no loads 41.
		case 40:
				Dialog.Add("这是什么?一枚金戒指！能给我吗?");
				yesanswer = 42;
				noanswer = 41;
		        yesnoanswerreq = true;
				Ptr_YesNoBG.SetActive(true);
		    break;

		case 41:
				Dialog.Add("不?为什么?");
				break;

		case 42:
				Dialog.Add("好了！就是我在找的东西！");
				Dialog.Add("嘿，看上去你倒是需要一点点拨啊。如果想要我的帮助的话来酒馆找我好了。离开。");

		        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(24);

				mapevent = 13;
		    break;

			case 43:
				Dialog.Add("GRRRUUUUAAAAH!");
				break;

	case 46:
			Dialog.Add("你可以在图书馆购买法术书");
			Dialog.Add("当你到达新城镇时你可以查看图书馆中是否有可用新法术");
		break;

		// Ids 47, 199 and 200 share one line but set different map events (21, 103 and 101), so
		// the id decides what follows.
		case 47:
			Dialog.Add("够了。");
			mapevent = 21;
			break;

				case 48:
			Dialog.Add("我的雇主不希望你继续前进了。");
			Dialog.Add("你的征途将在这里结束了！");
			break;

	case 49:
			Dialog.Add("不可能！我怎么会输？");
			Dialog.Add("水之宝石……UGH!");
			mapevent = 23;
	break;

	case 50:
		Dialog.Add("洞窟里的有些地方都被门挡住了。你将需要拥有开锁技能的人的帮助。");
		break;
	case 51:
		Dialog.Add("洞窟里面满是哥布林！小心！");
		break;

	case 52:
		Dialog.Add("铁匠和公会在东边。图书馆和宝石匠在西边。");
		break;

	case 53:
		Dialog.Add("你是在寻找火焰宝石吗?");
		Dialog.Add("我觉得看管东部出口的哥布林首领身上也许带着。");
		break;

	case 54:
		Dialog.Add("哥布林们是强大的对手，你也许需要雇佣一些能够施放伤害法术的人。");
		break;

	case 55:
		Dialog.Add("据说洞窟里面藏着一头龙！");
		break;

	case 56:
		Dialog.Add("我的兄弟诺里被哥布林抓住了。");
		Dialog.Add("他被关在北边了，如果你能去救他就太好了。");
		break;

	case 57:
		Dialog.Add("哥布林通常都集群活动，所以你最好买点带范围效果的法术。");
		break;

	case 58:
		Dialog.Add("我在东部坑道里面看见了一头龙！");
		break;

	case 59:
		Dialog.Add("还以为死定了呢，谢了！");
		Dialog.Add("要不是被哥布林抓住了的话，我差一点就能拿到那本书了……");
		mapevent = 35;
		break;

	case 60:
		Dialog.Add("出口外的山谷里面满是亡灵。祝你好运！");
		break;

	case 63:
				Dialog.Add("你能来这里真是太好了。");
				Dialog.Add("我也在找宝石。据说哥布林王身上带着火焰宝石。");
				Dialog.Add("保持警惕，说不定我们会在暗影峡谷再次见面的。");
		mapevent = 31;
		break;

	case 64:
				Dialog.Add("我从暗影峡谷来的。我在研究击败亡灵怪物们的方法。");
				Dialog.Add("我听说洞窟里面有一本亡灵之书的抄写本。");
				Dialog.Add("这里满是哥布林让我无暇搜索……");
		break;

	// Yes loads 67, no loads 66; 67 also plays sound 24 and sets event 41.
	case 65:
				Dialog.Add("亡灵之书！能给我吗?");
				yesanswer = 67;
				noanswer = 66;
		        yesnoanswerreq = true;
				Ptr_YesNoBG.SetActive(true);
		break;

	case 66:
				Dialog.Add("哦……我明白了。看来我得去别的地方找抄写本了。");
		break;

	case 67:
				Dialog.Add("终于！");
				Dialog.Add("有了这本书我就可以学习如何驱逐亡灵了。");
				Dialog.Add("你要去暗影峡谷吗?我也要去那里，如果你想搭伙的话我就在酒馆里。");
				mapevent =41;
				Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(24);
		break;
	case 68:
			Dialog.Add("我自由了！谢谢你！");
			Dialog.Add("务必要跟我的兄弟欧拉夫谈一谈。");
		mapevent = 36;
		break;

	case 70:
			Dialog.Add("我的兄弟自由了！我欠你们一个大人情。");
			Dialog.Add("如果需要强壮战士的话我就在酒馆里。");

		    Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(24);

			mapevent = 38;
	break;

	case 75:
				Dialog.Add("有何贵干?！");
				Dialog.Add("想要宝石?!我不同意！");
				Dialog.Add("宝石都是我的！我的！");
				Dialog.Add("RAAARGH!!!");
			break;

		case 76:
			Dialog.Add("ROAARRGHhhh!...");
			mapevent = 61;
			break;

		// Yes loads 78, no loads 79; the gold check happens only when 78 loads, not when the
		// question is asked.
		case 77:
				Dialog.Add("喂，这里！我身上带了一瓶不朽药水，只要5000金哦。想买吗?");
				yesanswer = 78;
				noanswer = 79;
		        yesnoanswerreq = true;
				Ptr_YesNoBG.SetActive(true);
		    break;

		case 78:
		    // Example: with 4999 gold, only the refusal line is added and no event is set. With
		    // 5000 or more, 5000 is taken through Give with a negative amount and 0 as the second
		    // argument, where GetTreasure passes party luck. Sound 11 then plays and map event 73
		    // is set.
		    if (Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold.Count() >= 5000)
		    {
		        Dialog.Add("棒极了，给你药水。我听说某种仪式什么的里面需要这东西。");

		        Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold.Give(-5000, 0);

		        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(11); //play pickup sound

		        mapevent = 73;
		    }
		    else
		    {
		        Dialog.Add("抱歉，等有钱了再来吧。");
		    }
		    break;

        case 79:
				Dialog.Add("可惜了，你错过了好东西这是。");
				break;

		case 82:
		       Dialog.Add("欢迎来到暗影峡谷。小心这里的亡灵。");
		    break;

		case 83:
				Dialog.Add("墓穴里面有很多不错的宝藏，但是那里面的怪物们相当可怕。");
		    break;

		case 84:
				Dialog.Add("山谷之外就是艾罗迪恩王国。");
		    break;

		case 85:
				Dialog.Add("传说墓穴里有怪事发生。");
				Dialog.Add("有人说是邪教徒们在墓穴里举行仪式。");
				break;

		case 86:
				Dialog.Add("作为贤者我们的职责就是压制亡灵数量，但是最近事情有点一发不可收拾了。");
				Dialog.Add("不知道到底是出了什么事?");
				break;

		case 87:
				Dialog.Add("峡谷有两道出口。");
				Dialog.Add("其中一条是通过东北面的墓穴。");
				Dialog.Add("另外一条需要穿过南面的墓穴。");
				break;

		case 88:
			Dialog.Add("这里是墓穴的入口。");
			Dialog.Add("要小心，里面有强大的不死怪物。");
			break;

		case 89:
				Dialog.Add("坟墓里面有很多，你有可能会在里面迷路。");
				break;

		case 90:
				Dialog.Add("亡灵对于寒冷有天生的抗性。");
				Dialog.Add("而且他们自愈速度也不够快。");
				break;

		case 91:
			Dialog.Add("有些亡灵拥有剧毒能力。其他还有一些能够吸收技能。");
			Dialog.Add("只有圣骑士，牧师与主教能够免疫这些效果。");
			break;

		case 93:
				Dialog.Add("我就有种预感我们会再见面。");
				Dialog.Add("看上去不错啊，2枚宝石到手了！");
				Dialog.Add("给，拿上这个，说不定会派上用场。");
				mapevent = 70;
			break;

		case 94:
				Dialog.Add("如果没在灰石城堡见到面的话，记得在混沌山等我。祝你好运。");
				mapevent = 72;
		    break;

		case 95:
				Dialog.Add("我在搜寻我们的圣堂中失窃的一面神圣盾牌。");
				Dialog.Add("盾牌会发出像太阳一般的闪光，此物的名字叫作光之壁。");
				Dialog.Add("如果找到请归还给我。");
		    break;

		// Yes loads 98, no loads 97.
		case 96:
				Dialog.Add("你得到了光之壁。我将带着它返回圣堂。");
				yesanswer = 98;
				noanswer = 97;
		        yesnoanswerreq = true;
				Ptr_YesNoBG.SetActive(true);
		    break;

		case 97:
				Dialog.Add("你应该归还这面盾牌，这是一个神圣遗物。");
				break;

		case 98:
				Dialog.Add("太感谢你了！我觉得是时候离开山谷了。我要去酒馆准备了。");
		        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(24);
				mapevent = 81;
		break;

		case 160:
			Dialog.Add("你来这里干什么?!");
			Dialog.Add("你破坏了仪式！");
			break;

		case 161:
		    // Quest 8's item check decides between the ritual question (yes 163, no 162) and a
		    // hint line with no question.
		    if (Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Quests.HasItemsForQuest(8, false, Ptr_MapEngineObj.GetComponent<MapEngine>()))
		    {
		            Dialog.Add("你已经得到了亡灵之书与不朽药水。完成仪式吗?");
		            yesanswer = 163;
		            noanswer = 162;
		            yesnoanswerreq = true;
		            Ptr_YesNoBG.SetActive(true);
		        }
		        else
		        {
		            Dialog.Add("祭坛上有放书和药水的位置。如果你有正确的道具……");
		        }
		        break;

		case 162:
			Dialog.Add("你放弃了尝试并离开了祭坛。");
			break;

		case 163:
			Dialog.Add("你完成了不洁仪式……");
			mapevent = 95;
			break;

        case 168:
            Dialog.Add("我从列那来是为了搜寻龙蛋。");
            Dialog.Add("可惜我一个都没有找到。");
            Dialog.Add("如果能找到一颗蛋，我就能离开这地方了。");
            break;

        // Yes loads 172, no loads 171.
        case 170:
            Dialog.Add("嘿，那看上去像是龙蛋啊！我只能给你500黄金。可以吗?");
            yesanswer = 172;
            noanswer = 171;
            yesnoanswerreq = true;
            Ptr_YesNoBG.SetActive(true);

            break;

        case 171:
            Dialog.Add("哦抱歉我身上只有这么多。");
            break;

        case 172:
            Dialog.Add("很好，我终于能够离开这个鬼地方了。");
            Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(24);
            mapevent = 86;
            break;

        case 199:
            Dialog.Add("够了。");
            mapevent = 103;
        break;

		case 200:
	       Dialog.Add("够了。");
	       mapevent = 101;
	    break;

	case 201:
			Dialog.Add("你在我的领域里面做什么?");
			Dialog.Add("你是在寻找大地宝石吗?");
			Dialog.Add("我是有。但是你别想碰它。");
			Dialog.Add("作为我的亡灵仆役获得永恒的长眠吧。");
	break;

case 202:
			Dialog.Add("还真是出人意料啊。");
			Dialog.Add("好吧，给你宝石。我要走了。");
			mapevent = 111;
	break;

case 215:
		Dialog.Add("这里是灰石城堡，艾罗迪恩的壁垒，而且这里是个做买卖的好地方！");
	break;

case 217:
		Dialog.Add("大气宝石在约翰王手里。");
		Dialog.Add("这将让你能够控制飞龙。");
	break;

case 219:
		Dialog.Add("艾罗迪恩在战斗中会派出飞龙。");
	break;

case 221:
		Dialog.Add("约翰王最近身体抱恙。");
		Dialog.Add("仿佛是被人控制住了一般。");
	break;

case 223:
		Dialog.Add("我听说城堡里面有一个供龙蛋孵化的房间。");
	break;

case 230:
			// Works like 161, using quest 10: with the items there is a question (yes 232, no
			// 231), otherwise a hint line.
			if (Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Quests.HasItemsForQuest(10, false, Ptr_MapEngineObj.GetComponent<MapEngine>()))
			{
					Dialog.Add("将龙蛋放置在巢穴中?");
					yesanswer = 232;
					noanswer = 231;
					yesnoanswerreq = true;
					Ptr_YesNoBG.SetActive(true);
				}
				else
				{
					Dialog.Add("看上去是某种巢穴。如果有蛋的话也许能够放在这里孵化。");
				}
		break;

case 231:
			Dialog.Add("你决定现在还是不要去用巢穴做实验了。");
			break;

case 232:
			Dialog.Add("龙蛋神奇地孵化了，一头成龙钻了出来！");
			mapevent = 126;
			break;

case 233:
			// Yes loads 234, no loads 235.
			Dialog.Add("龙好奇地看着你。要带上它吗?");
			yesanswer = 234;
			noanswer = 235;
			yesnoanswerreq = true;
			Ptr_YesNoBG.SetActive(true);
			break;

case 234:
		// Example: a party of four takes the dragon and sets event 127. With five or more members,
		// only the refusal line is added and no event is set.
		if (Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.members.Count < 5)
		{
			Dialog.Add("龙加入了你的队伍，你担心有可能没有足够补给喂他。");
			mapevent = 127;
		}
		else
		{
			Dialog.Add("现在你的队伍中塞不进龙了，所以你就离开了它。");
		}
	break;

case 235:
		Dialog.Add("你觉得跟着一头巨大蜥蜴一起旅行有可能不是明智的选择。");
		break;

case 245:
		Dialog.Add("HSSSSSS!( 看上去似乎是在保护什么东西）");
		break;

case 250:
		Dialog.Add("该死的盾牌！为什么我用不了?!");
		break;

case 300:
		Dialog.Add("我自由了！约翰王去死！");
		Dialog.Add("来酒馆里找我，我们将一同干掉那个邪恶的混蛋！");
		mapevent = 124;
		break;

case 301:
		Dialog.Add("就因为我批评了一下胡子的问题，约翰王就把我扔进了监狱里面。");
		Dialog.Add("但是我也没办法啊，他的胡子也太可笑了！");
		break;

case 302:
		Dialog.Add("啊！我还以为逃不了了呢！");
		Dialog.Add("告诉威廉我回农场去了。");
		mapevent = 120;
		break;

case 303:
		Dialog.Add("约翰王因为没有缴税就囚禁了我的父亲蒡葧。");
		Dialog.Add("如果你能够将他救出来的话我就给你一份稀有法术书。");
		break;

case 304:
		Dialog.Add("哇哦，你把我爹救出来了！感谢你。");
		Dialog.Add("哦，走之前给你这个。");
		mapevent = 122;
		break;

case 307:
		Dialog.Add("等我彻底控制住列那国王之后，征服那个王国就是轻而易举之事。");
		mapevent = 131;
		break;

case 308:
		Dialog.Add("仪式还有多久?我已经等烦了。");
		mapevent = 132;
		break;

case 309:
		Dialog.Add("还有一会就好了，别着急。");
		Dialog.Add("很快你就能拥有所有梦寐以求的东西了。");
		break;

case 310:
		Dialog.Add("看来列那已经派出了一支入侵部队。");
		mapevent = 141;
		break;

case 311:
		Dialog.Add("别担心，我来解决它们。");
		mapevent = 142;
		break;

case 312:
		Dialog.Add("那就交给你了，我还有别的事情。");
		mapevent = 143;
		break;

case 313:
		Dialog.Add("能到这里，你应该很厉害吧。");
		Dialog.Add("你现在应该已经明白大气宝石在我手上了。有了它我就能将艾罗迪恩建造成一个强大的帝国。");
		Dialog.Add("我马上就能将你的宝石变成我的囊中之物了。");
		break;

case 314:
		Dialog.Add("不可能……我输了……");
		Dialog.Add("我的宝石……我的帝国……你会为此付出代价的……");
		Dialog.Add("罗纳德会解决你的……GGUAGH!!!!");
		mapevent = 146;
		break;

case 320:
		Dialog.Add("Wha..你好啊！来早了。");
		Dialog.Add("我当然觉得你能成功了。");
		Dialog.Add("有找到宝石么?");
		mapevent = 201;
		break;

case 321:
		Dialog.Add("找到了头四个啊?很好，我手上的是最后一枚。");
		Dialog.Add("我们将用这些宝石囚禁阿斯特拉，但是首先我们得想办法进入她的城堡。");
		Dialog.Add("你可以在这里先修整一会，我就先出发了，城堡入口见。");
		mapevent = 202;
		break;

case 322:
		Dialog.Add("哦，如果不介意的话，你也可以直接把宝石给我，我来搞定这一切。怎么样?");
		// Yes loads 323, no loads 327; the two branches set different map events, 203 and 205.
		yesanswer = 323;
		noanswer = 327;
        yesnoanswerreq = true;
        Ptr_YesNoBG.SetActive(true);
		break;

case 323:
		Dialog.Add("棒！都是我得了！");
		Dialog.Add("我猜现在也没有继续假装的必要了?");
		mapevent = 203;
		break;

// 324 and 337 add the same lines, as do 325 and 338, but their map events differ (204 and 223, 210
// and 226), so each id keeps to its own event chain.
case 324:
		Dialog.Add("是我与约翰王一起策划解开阿斯特拉封印的。之后我帮助她绑架了理查德王。");
		Dialog.Add("现在理查德已经不会来烦我了，我可以轻松夺取列那的王位，之后我将凭借5枚元素宝石的力量重新封印阿斯特拉。");
		Dialog.Add("接下来我就可以解决约翰王了，但是既然你手上已经拿到了大气宝石，那你应该已经帮我搞定那部分事情了。");
		Dialog.Add("现在，唯一阻挡着我的，就是你了朋友……");
		mapevent = 204;
		break;

case 325:
		Dialog.Add(".....不！我不能输……那么……近……");
		mapevent = 210;
		break;

case 327:
		Dialog.Add("好吧，随你便。我先去了。");
		Dialog.Add("别耽搁太久啊。列那，理查德王以及整个大陆命悬一线！");
		mapevent = 205;
		break;

case 330:
		Dialog.Add("我当然是在守护了。");
		Dialog.Add("想要看看是什么吗?");
		Dialog.Add("抱歉，不可以。");
		break;

case 331:
		Dialog.Add("ROAAAAARRIIBBIT!");
		break;

case 332:
		Dialog.Add("看看是谁进了我们的迷宫啊。");
		Dialog.Add("开饭啦！");
		break;

case 335:
		Dialog.Add("真高兴你能坚持到这里。");
		Dialog.Add("等等……");
		mapevent = 221;
		break;

case 336:
		Dialog.Add("我在做什么?");
		Dialog.Add("我猜现在也没有继续假装的必要了?");
		mapevent = 222;
		break;

case 337:
		Dialog.Add("是我与约翰王一起策划解开阿斯特拉封印的。之后我帮助她绑架了理查德王。");
		Dialog.Add("现在理查德已经不会来烦我了，我可以轻松夺取列那的王位，之后我将凭借5枚元素宝石的力量重新封印阿斯特拉。");
		Dialog.Add("接下来我就可以解决约翰王了，但是既然你手上已经拿到了大气宝石，那你应该已经帮我搞定那部分事情了。");
		Dialog.Add("现在，唯一阻挡着我的，就是你了朋友……");
		mapevent = 223;
		break;

case 338:
		Dialog.Add(".....不！我不能输……那么……近……");
		mapevent = 226;
		break;

case 340:
		Dialog.Add("ROOOOAAAAAARGGHH!");
		break;

case 345:
		Dialog.Add("矗立在你面前的是女巫的要塞。使用了熔岩与岩浆铸造而成的要塞异常巨大。");
		break;

// From here each entry sets its own map event, so one closed line triggers the next step of the
// scene.
case 349:
		Dialog.Add("看见你了。");
		Dialog.Add("请上前来。");
		mapevent = 251;
		break;

case 350:
		Dialog.Add("我得承认我觉得你能走到这一步很不容易。");
		Dialog.Add("但是你晚了一步……");
		mapevent = 252;
		break;

case 351:
		Dialog.Add("理查德王已经被我控制了。");
		Dialog.Add("现在罗纳德已死，他将是我用来统治列那的人偶了。");
		Dialog.Add("理查德你说对不对?");
		mapevent = 253;
		break;

case 352:
		Dialog.Add("……您说的对…主人……");
		mapevent = 254;
		break;

case 353:
		Dialog.Add("但是先让我们来解决这些入侵者吧。");
		mapevent = 255;
		break;

case 354:
		Dialog.Add("...Gruu...");
		mapevent = 256;
		break;

case 356:
		Dialog.Add("AAAIIIii....");
		mapevent = 258;
		break;

case 360:
		Dialog.Add("什么，我在哪?");
		Dialog.Add("我做了个好奇怪的梦……");
		mapevent = 259;
		break;

case 361:
		Dialog.Add("等等！我记得了。我被罗纳德背叛了！我被那个女巫绑架到这里了！");
		Dialog.Add("你！快点用元素宝石封印阿斯特拉！");
		mapevent = 260;
		break;

case 362:
		Dialog.Add("你摸向了宝石，但是……");
		mapevent = 261;
		break;

case 380:
		Dialog.Add("你真觉得有那么容易么!?");
		mapevent = 262;
		break;

case 381:
		Dialog.Add("我要生吃了你！");
		mapevent = 263;
		break;

case 385:
		Dialog.Add("ROOOARRRGGH!....");
		mapevent = 271;
		break;

case 387:
		Dialog.Add("赶紧的！宝石！");
		mapevent = 272;
		break;

case 388:
		Dialog.Add("你拿起了大地，火焰，大气，流水与心智宝石……");
		mapevent = 273;
		break;

case 390:
		Dialog.Add("你做到了！");
		Dialog.Add("我们赶紧离开这里吧！");
		mapevent = 274;
		break;

case 400:
		Dialog.Add("陛下！你没事真是太好了！");
		mapevent = 275;
		break;

case 401:
		Dialog.Add("我觉得我们最好赶紧离开这里！");
		mapevent = 276;
		break;

case 402:
		Dialog.Add("没错！大伙，回列那去！");
		mapevent = 277;
		break;

// Ids 500 to 506 each add their lines and set events 279 to 284 in order.
case 500:
		Dialog.Add("你拯救了列那王国并封印了女巫阿斯特拉。");
		Dialog.Add("做的好！");
		mapevent = 279;
		break;

	case 502:
			Dialog.Add("人们将永远铭记你的英勇事迹。");
			mapevent = 280;
		break;

	case 503:
			// Save counters are joined into the text when the id loads, so the line shows their
			// values at that moment.
			Dialog.Add("听说" + Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.steps_taken + "你在旅途中遇到了各种事情。");
			mapevent = 281;
		break;

	case 504:
			Dialog.Add("我还听说你在战斗中" + Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.enemies_killed + "所向披靡。");
			mapevent = 282;
		break;

	case 505:
			Dialog.Add("厉害！");
			mapevent = 283;
		break;

case 506:
		Dialog.Add("好了，游戏结束了，但是……");
		Dialog.Add("...迷宫冒险3再见面了?...");
		Dialog.Add("直到那时……");
		mapevent = 284;
		break;

	// Ids 600 to 616 form a chain whose map events are the id minus 199, running from 401 to 417;
	// for example, 608 sets 409.
	case 600:
		Dialog.Add("怎么了罗纳德?");
		mapevent = 401;
		break;


	case 601:
		Dialog.Add("陛下，有谣言说艾罗迪恩正在为战争做准备。");
		mapevent = 402;
		break;

	case 602:
		Dialog.Add("艾罗迪恩怎么敢与我们为敌?");
		mapevent = 403;
		break;

	case 603:
		Dialog.Add("我听说约翰王找到了一枚元素宝石。");
		mapevent = 404;
		break;

	case 604:
		Dialog.Add("约翰一直是个野心家。");
		Dialog.Add("但是就算有了一颗宝石他也比不过我们。");
		mapevent = 405;
		break;

	case 605:
		Dialog.Add("也许他拥有了其他不为人知的力量?");
		mapevent = 406;
		break;

	case 606:
		Dialog.Add("应该又是虚张声势。");
		mapevent = 407;
		break;

	case 607:
		Dialog.Add("无论如何，为以防万一我们还是应该让部队做好准备。");
		mapevent = 408;
		break;

	case 608:
		Dialog.Add("好的罗纳德，去调兵谴将吧。");
		Dialog.Add("我马上出发。");
		mapevent = 409;
		break;

	case 609:
		Dialog.Add("如你所愿陛下。");
		Dialog.Add("你，跟我来。");
		mapevent = 410;
		break;

	case 610:
		Dialog.Add("Hmm...约翰王是很傲慢，但是他不是傻瓜。");
		Dialog.Add("他做如此大胆的决定肯定不是没有理由的。");
		mapevent = 411;
		break;

	case 611:
		Dialog.Add("也许他是找到了一枚宝石，但是这就能够释放...?");
		Dialog.Add("...但是他肯定不会做这种事情的……");
		mapevent = 412;
		break;

	case 612:
		Dialog.Add("Eh?有人在么?");
		mapevent = 413;
		break;

	case 613:
		Dialog.Add("肯定是我的错觉。");
		Dialog.Add("我发誓我听见声音了。");
		mapevent = 414;
		break;

	case 614:
		Dialog.Add("N...你！");
		mapevent = 415;
		break;

	case 615:
		Dialog.Add("卫兵！！……");
		mapevent = 416;
		break;

	case 616:
		Dialog.Add("卫兵！！罗纳德！！……救命！！");
		mapevent = 417;
		break;

	case 1001:
		Dialog.Add("你想要去哪里啊?");
		Dialog.Add("我明白了，你想要流水宝石。不，非卖品这是");
		Dialog.Add("我倒是觉得你应该把你身上值钱的都交出来……");
		break;

		case 1002:
			Dialog.Add("我输了……不可能……");
			break;

case 2000:
	 // This text is added as written, and nothing is substituted into it.
	 Dialog.Add(" (spectxt);");
	break;

			default:
				Dialog.Add("空白");
				break;
		}
	}

/// <summary>
/// Unlike LoadNPCDialogText, this never sets reply ids, events or sounds, so a sign closes with the
/// mapevent of 0 that Load set in ReadSign.
/// </summary>
private void LoadSignText(int which)
{
	switch (which)
	{
		case 1:
		Dialog.Add("列那森林。小心强盗！");
		break;

		case 2:
		Dialog.Add("矮人洞窟。哥布林禁止入内！");
		break;

		case 3:
		Dialog.Add("通往暗影峡谷。");
		break;

		case 4:
		Dialog.Add("墓园。");
		break;

		case 5:
		Dialog.Add("灰石城堡。");
		break;

		case 6:
		Dialog.Add("欢迎商户进驻。");
		break;

		case 7:
		Dialog.Add("墓地");
		break;

		case 8:
		Dialog.Add("混沌山传送门前方死地。");
		break;

		case 9:
		Dialog.Add("混沌山哨所。");
		break;

		case 10:
		Dialog.Add("不要被包围了！");
		break;

		case 11:
		Dialog.Add("你被盯上了……");
		break;

		// An unknown sign index adds a placeholder line.
		default:
		Dialog.Add("空白！");
			break;

	}
	}
}
