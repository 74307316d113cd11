; Stand-in for hashi's normal AI (ai1)
